// Stand-in for Unity's UnityEngine.Transform and RectTransform: a parent chain whose world values compose each parent's position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }

		/// <summary>Read back from the rotation, each angle in 0..360.</summary>
		public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		internal Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];

		/// <summary>Child by name; a path such as "Panel/Title" walks down several levels.</summary>
		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				current = current?._children.Find(child => child.gameObject._name == part);
			}
			return current;
		}

		public void SetParent(Transform p) => SetParent(p, true);

		/// <summary>
		/// With worldPositionStays the world position, rotation and scale are kept. A change of activeInHierarchy
		/// runs OnEnable/OnDisable as SetActive does.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; !(t is null); t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
					return;
				}
			}
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				_localScale = p is null ? worldScale : Divide(worldScale, p.lossyScale);
			}
			Engine.HierarchyChanged(gameObject, wasActive);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent is null ? inParent : _parent.TransformPoint(inParent);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = _parent is null ? p : _parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(_localRotation) * (inParent - _localPosition), _localScale);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
			{
				_localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		/// <summary>
		/// Turns forward (z) towards the point, with no roll; worldUp is taken as Vector3.up, the only up the game passes.
		/// </summary>
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = (worldPosition - position).normalized;
			if (d.sqrMagnitude > 0f)
			{
				rotation = Quaternion.Euler(-Mathf.Asin(d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
			}
		}

		static Vector3 Divide(Vector3 v, Vector3 by) =>
			new Vector3(by.x != 0f ? v.x / by.x : 0f, by.y != 0f ? v.y / by.y : 0f, by.z != 0f ? v.z / by.z : 0f);
	}

	/// <summary>Anchors and pivot are taken as the parent's centre, so anchoredPosition is the local x and y.</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => _localPosition; set => _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		public Vector3 anchoredPosition3D { get => _localPosition; set => _localPosition = value; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
