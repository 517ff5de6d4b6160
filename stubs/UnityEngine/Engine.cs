// Stand-in for Unity's player loop: object registry, life-cycle calls by name, coroutine and Invoke scheduling, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EngineHost;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const double TimeEpsilon = 1e-5;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static List<Coroutine> _endOfFrame = new List<Coroutine>();
		static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
		static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		sealed class InvokeTimer
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Due;
			public float Rate;
		}

		static bool Live(MonoBehaviour mb) => !mb._destroyed && mb._enabled && mb.gameObject.activeInHierarchy;

		/// <summary>One frame, in the order Host.Step describes.</summary>
		internal static void Step(float frameTime)
		{
			Time.BeginFrame(frameTime);
			Input.BeginFrame();
			RunPendingStarts();
			SendToStarted("Update");
			_coroutines.FindAll(Ready).ForEach(Advance);
			Array.ForEach(_invokes.ToArray(), Fire);
			SendToStarted("LateUpdate");
			List<Coroutine> endOfFrame = _endOfFrame;
			_endOfFrame = new List<Coroutine>();
			endOfFrame.ForEach(Advance);
			List<KeyValuePair<Object, double>> due = _destroyQueue.FindAll(entry => entry.Value <= Time._time + TimeEpsilon);
			_destroyQueue.RemoveAll(due.Contains);
			due.ForEach(entry => DestroyNow(entry.Key));
			Input.EndFrame();
		}

		/// <summary>Start on each awake, live behaviour not started yet: the first thing a frame does.</summary>
		internal static void RunPendingStarts()
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._awoken && !mb._started && Live(mb))
				{
					mb._started = true;
					if (Call(mb, "Start", null) is IEnumerator routine)
					{
						StartCoroutine(mb, routine, null);
					}
				}
			}
		}

		/// <summary>Destroys every object at once and forgets every routine, timer and pending destroy.</summary>
		internal static void Clear()
		{
			Objects.FindAll(go => go.transform._parent is null).ForEach(DestroyNow);
			Array.ForEach(Objects.ToArray(), DestroyNow);
			_behaviours.Clear();
			_coroutines.Clear();
			_endOfFrame.Clear();
			_invokes.Clear();
			_destroyQueue.Clear();
		}

		static void SendToStarted(string message)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && Live(mb))
				{
					Call(mb, message, null);
				}
			}
		}

		internal static void Report(Exception e)
		{
			Host.Exceptions.Add(e);
			Host.Log?.Invoke("Exception: " + e);
		}

		static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + "." + name + "/" + parameterCount;
			if (!_methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = Array.Find(t.GetMethods(Declared), m => m.Name == name && m.GetParameters().Length == parameterCount);
				}
				_methods[key] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls the method if there is one; an exception is logged and kept in Host.Exceptions, as Unity logs it.
		/// </summary>
		static object Call(MonoBehaviour target, string name, object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), name, args == null ? 0 : args.Length);
			try
			{
				return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		/// <summary>Calls name(value) when given a value and there is one, else name() when there is one, else name(null).</summary>
		internal static object CallByName(MonoBehaviour target, string name, object value)
		{
			int preferred = value != null ? 1 : 0;
			int arity = FindMethod(target.GetType(), name, preferred) != null ? preferred : 1 - preferred;
			return Call(target, name, arity == 1 ? new[] { value } : null);
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed && (FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1)) != null)
				{
					received = true;
					CallByName(mb, name, value);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return type == typeof(RectTransform) ? go.transform as RectTransform ?? ReplaceTransform(go) : go.transform;
			}
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (go.GetComponent(required.m_Type0) is null)
				{
					AddComponent(go, required.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (c is MonoBehaviour mb && go.activeInHierarchy)
			{
				Wake(mb);
			}
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c._gameObject = go;
			go._components.Add(c);
			if (c is MonoBehaviour mb)
			{
				_behaviours.Add(mb);
			}
		}

		static RectTransform ReplaceTransform(GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform { _gameObject = go, _localPosition = old._localPosition, _localRotation = old._localRotation, _localScale = old._localScale, _parent = old._parent };
			rt._children.AddRange(old._children);
			rt._children.ForEach(child => child._parent = rt);
			if (!(old._parent is null))
			{
				old._parent._children[old._parent._children.IndexOf(old)] = rt;
			}
			go._components[0] = rt;
			old._destroyed = true;
			return rt;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb._enabled && !mb._enableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
			{
				mb._enableCalled = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (mb._enableCalled)
			{
				mb._enableCalled = false;
				Call(mb, "OnDisable", null);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go._activeSelf != value && !go._destroyed)
			{
				bool wasActive = go.activeInHierarchy;
				go._activeSelf = value;
				HierarchyChanged(go, wasActive);
			}
		}

		/// <summary>Wakes or disables the subtree when its activeInHierarchy changed.</summary>
		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (!wasActive && isActive)
			{
				Activate(go);
			}
			else if (wasActive && !isActive)
			{
				Deactivate(go);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed && go.activeInHierarchy)
				{
					Wake(mb);
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, null);
					Disable(mb);
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
			{
				if (child.gameObject._activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && !mb._destroyed && mb.gameObject.activeInHierarchy)
			{
				if (mb._enabled)
				{
					Wake(mb);
				}
				else
				{
					Disable(mb);
				}
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (!(obj is null) && !obj._destroyed)
			{
				_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time._time + Math.Max(0f, delay)));
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					Deactivate(go);
				}
				DestroyTree(go);
				go.transform._parent?._children.Remove(go.transform);
				go.transform._parent = null;
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c._gameObject._components.Remove(c);
			}
			obj._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			Array.ForEach(go._components.ToArray(), DestroyComponent);
			foreach (Transform child in go.transform._children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			go._destroyed = true;
			Objects.Remove(go);
		}

		/// <summary>OnDisable if enabled, OnDestroy if woken; its coroutines and Invoke timers end.</summary>
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb._destroyed)
			{
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
				Disable(mb);
				if (mb._awoken)
				{
					Call(mb, "OnDestroy", null);
				}
				_behaviours.Remove(mb);
			}
			c._destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (owner._destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			_coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>
		/// Runs the routine to its next wait. A yielded IEnumerator runs nested at once; its parent goes on when it ends.
		/// </summary>
		static void Advance(Coroutine co)
		{
			while (!co._done)
			{
				IEnumerator top = co._stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(co);
					return;
				}
				if (co._done)
				{
					return;
				}
				if (!moved)
				{
					co._stack.Pop();
					if (co._stack.Count == 0)
					{
						Finish(co);
					}
				}
				else if (top.Current is IEnumerator nested)
				{
					co._stack.Push(nested);
				}
				else
				{
					co._wait = top.Current;
					co._waitStart = Time._time;
					co._waitFrame = Time.frameCount;
					if (co._wait is WaitForEndOfFrame)
					{
						_endOfFrame.Add(co);
					}
					return;
				}
			}
		}

		/// <summary>Every wait lasts at least until the next frame.</summary>
		static bool Ready(Coroutine co)
		{
			if (Time.frameCount <= co._waitFrame)
			{
				return false;
			}
			switch (co._wait)
			{
				case WaitForEndOfFrame _:
					return false;
				case WaitForSeconds wait:
					return Time._time + TimeEpsilon >= co._waitStart + wait._seconds;
				case AsyncOperation operation:
					return operation.isDone;
				case Coroutine other:
					return other._done;
				default:
					return true;
			}
		}

		static void Finish(Coroutine co)
		{
			co._done = true;
			_coroutines.Remove(co);
			_endOfFrame.Remove(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			_coroutines.FindAll(co => ReferenceEquals(co._owner, owner) && (match == null || match(co))).ForEach(Finish);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			_invokes.Add(new InvokeTimer { Owner = owner, Method = method, Due = Time._time + delay, Rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(t => ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return _invokes.Exists(t => ReferenceEquals(t.Owner, owner) && (method == null || t.Method == method));
		}

		static void Fire(InvokeTimer timer)
		{
			if (_invokes.Contains(timer) && Time._time + TimeEpsilon >= timer.Due)
			{
				if (timer.Rate > 0f)
				{
					timer.Due += timer.Rate;
				}
				else
				{
					_invokes.Remove(timer);
				}
				if (FindMethod(timer.Owner.GetType(), timer.Method, 0) == null)
				{
					Debug.LogError("Trying to Invoke method: " + timer.Owner.GetType().Name + "." + timer.Method + " couldn't be called.");
				}
				else
				{
					Call(timer.Owner, timer.Method, null);
				}
			}
		}

		internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			if (original is null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				Object copy = original.ShallowCopy();
				copy._name = original._name + "(Clone)";
				return (T)copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			clone._name = source._name + "(Clone)";
			clone.transform._localPosition = position ?? clone.transform._localPosition;
			clone.transform._localRotation = rotation ?? clone.transform._localRotation;
			if (clone.activeInHierarchy)
			{
				Activate(clone);
			}
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source._name) { _activeSelf = source._activeSelf, tag = source.tag };
			Transform from = source.transform;
			Transform to = from is RectTransform ? ReplaceTransform(go) : go.transform;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			if (from is RectTransform fromRect)
			{
				((RectTransform)to).sizeDelta = fromRect.sizeDelta;
			}
			map[source] = go;
			map[from] = to;
			foreach (Component c in source._components)
			{
				if (!(c is Transform) && !c._destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					Attach(go, copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from._children)
			{
				Transform childCopy = CloneTree(child.gameObject, map).transform;
				childCopy._parent = to;
				to._children.Add(childCopy);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour behaviour)
			{
				((Behaviour)to)._enabled = behaviour._enabled;
			}
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Every declared instance field is copied here, private and unmarked ones
				// included, through the parent classes up to MonoBehaviour, Behaviour or
				// Component. Unity's Instantiate carries over only serialized state, so a field
				// that is neither public nor marked [SerializeField] holds its copied value in
				// this stub, where in Unity it starts at its default. The same holds for
				// dictionaries, which Remap copies but Unity does not serialize.
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// A field value for the copy: engine objects inside the copied hierarchy become their copies; arrays, lists,
		/// dictionaries and events are copied so the clone does not share them.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case UnityEventBase unityEvent:
					return unityEvent.Copy();
				case Array array when array.Rank == 1:
					Array arrayCopy = (Array)array.Clone();
					for (int i = 0; i < arrayCopy.Length && !array.GetType().GetElementType().IsValueType; i++)
					{
						arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
					}
					return arrayCopy;
				case IList list when list.GetType().IsGenericType:
					IList listCopy = (IList)Activator.CreateInstance(list.GetType());
					foreach (object item in list)
					{
						listCopy.Add(Remap(item, map));
					}
					return listCopy;
				case IDictionary dictionary when dictionary.GetType().IsGenericType:
					IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(dictionary.GetType());
					foreach (DictionaryEntry entry in dictionary)
					{
						dictionaryCopy[entry.Key] = Remap(entry.Value, map);
					}
					return dictionaryCopy;
				default:
					return value;
			}
		}
	}
}
