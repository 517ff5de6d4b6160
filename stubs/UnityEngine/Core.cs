// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines and yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null, as in Unity.</summary>
	public class Object
	{
		internal string _name = "";
		internal bool _destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject._name : _name;
			set => (this is Component c ? c.gameObject : this)._name = value;
		}

		/// <summary>
		/// Copies a GameObject with its children and components (for a component, its whole GameObject); references
		/// into the copied hierarchy are pointed at the copies. An active copy wakes at once.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position, rotation);

		/// <summary>Destroys the object at the end of the frame in which the delay (scaled time) has run out.</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target)._dontDestroyOnLoad = true;

		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a._destroyed;
			bool bNull = b is null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object exists) => !(exists is null) && !exists._destroyed;
		public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && _destroyed);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _dontDestroyOnLoad;

		public GameObject() : this("New Game Object", false)
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		/// <summary>An asset (a loaded prefab) is not in the scene: never active in hierarchy, never updated.</summary>
		internal GameObject(string name, bool isAsset)
		{
			_name = name;
			_isAsset = isAsset;
			_components.Add(new Transform { _gameObject = this });
			if (!isAsset)
			{
				Engine.Objects.Add(this);
			}
		}

		public string tag { get; set; } = "Untagged";
		public GameObject gameObject => this;
		public Transform transform => (Transform)_components[0];
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !_destroyed && !_isAsset && _activeSelf && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Activating wakes the components (Awake, OnEnable); deactivating runs OnDisable and stops their coroutines.
		/// </summary>
		public void SetActive(bool value) => Engine.SetActive(this, value);

		/// <summary>
		/// Adds [RequireComponent] types first; on an object active in hierarchy, Awake and OnEnable run at once.
		/// </summary>
		public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

		public T GetComponent<T>()
		{
			T[] all = GetComponents<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponent(Type type) => _components.Find(c => !c._destroyed && type.IsInstanceOfType(c));

		public T[] GetComponents<T>() => _components.FindAll(c => !c._destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>
		/// This object and its descendants, depth first; objects inactive in hierarchy only with includeInactive.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				found.AddRange(go.GetComponents<T>());
				foreach (Transform child in go.transform._children)
				{
					Collect(child.gameObject, includeInactive, found);
				}
			}
		}

		/// <summary>Calls the named method (private ones included) on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		/// <summary>
		/// On a MonoBehaviour active in hierarchy, a change runs OnEnable or OnDisable; coroutines keep running.
		/// </summary>
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Engine.EnabledChanged(this);
				}
			}
		}
	}

	/// <summary>
	/// Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy are found by name, private ones included.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _enableCalled;

		/// <summary>Runs the routine at once up to its first yield; null (an error logged) when the object is inactive.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (Engine.CallByName(this, methodName, value) is IEnumerator routine)
			{
				return Engine.StartCoroutine(this, routine, methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		/// <summary>Stops the coroutines of this behaviour started by that method name.</summary>
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, co => co._methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, co => ReferenceEquals(co._routine, routine));
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, co => ReferenceEquals(co, routine));
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

		/// <summary>Calls the named method once time seconds (scaled) have passed.</summary>
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
		public bool IsInvoking() => Engine.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header) => this.header = header;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName) => menuItem = itemName;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
	}

	public class YieldInstruction
	{
	}

	/// <summary>Resumes in the first frame whose Time.time is at least the yield time plus seconds.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) => _seconds = seconds;
	}

	/// <summary>Resumes after LateUpdate of this frame (of the next one when yielded outside a frame).</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Runs like a nested routine: checked at once, then once a frame while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() => throw new NotSupportedException("A yield instruction cannot be reset.");
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double _until;

		public WaitForSecondsRealtime(float time) => _until = Time._unscaledTime + time;
		public override bool keepWaiting => Time._unscaledTime + Engine.TimeEpsilon < _until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;

		public WaitUntil(Func<bool> predicate) => _predicate = predicate;
		public override bool keepWaiting => !_predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;

		public WaitWhile(Func<bool> predicate) => _predicate = predicate;
		public override bool keepWaiting => _predicate();
	}

	/// <summary>A running routine; yielding it waits until it has ended or was stopped.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		internal readonly string _methodName;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal double _waitStart;
		internal int _waitFrame;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner;
			_routine = routine;
			_methodName = methodName;
			_stack.Push(routine);
		}
	}

	/// <summary>Done from the frame given when it was made.</summary>
	public class AsyncOperation : YieldInstruction
	{
		readonly int _doneFrame;

		internal AsyncOperation(int doneFrame) => _doneFrame = doneFrame;
		public bool isDone => Time.frameCount >= _doneFrame;
		public float progress => isDone ? 1f : 0f;
	}
}
