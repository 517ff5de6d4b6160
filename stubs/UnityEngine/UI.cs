// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI widgets: state and change events, no drawing or pointer handling.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> _listeners = new List<Delegate>();

		public void RemoveAllListeners() => _listeners.Clear();

		/// <summary>A new event of the same type with the same listeners (used by Instantiate).</summary>
		internal UnityEventBase Copy()
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			copy._listeners.AddRange(_listeners);
			return copy;
		}
	}

	/// <summary>
	/// Listeners run in the order added; a listener added or removed while invoking takes effect next time.
	/// </summary>
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => _listeners.Add(call);

		public void RemoveListener(UnityAction call) => _listeners.RemoveAll(d => d.Equals(call));

		public void Invoke()
		{
			foreach (Delegate listener in _listeners.ToArray())
			{
				((UnityAction)listener)();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

		public void RemoveListener(UnityAction<T0> call) => _listeners.RemoveAll(d => d.Equals(call));

		public void Invoke(T0 arg0)
		{
			foreach (Delegate listener in _listeners.ToArray())
			{
				((UnityAction<T0>)listener)(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	/// <summary>
	/// value is kept within minValue..maxValue (whole when wholeNumbers); onValueChanged fires only when it changes.
	/// </summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float _value;
		float _minValue;
		float _maxValue = 1f;
		bool _wholeNumbers;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get { return _value; }
			set { Set(value); }
		}

		public float minValue
		{
			get { return _minValue; }
			set
			{
				_minValue = value;
				Set(_value);
			}
		}

		public float maxValue
		{
			get { return _maxValue; }
			set
			{
				_maxValue = value;
				Set(_value);
			}
		}

		public bool wholeNumbers
		{
			get { return _wholeNumbers; }
			set
			{
				_wholeNumbers = value;
				Set(_value);
			}
		}

		void Set(float input)
		{
			float clamped = Mathf.Clamp(input, _minValue, _maxValue);
			if (_wholeNumbers)
			{
				clamped = (float)Math.Round(clamped);
			}
			if (_value == clamped)
			{
				return;
			}
			_value = clamped;
			onValueChanged.Invoke(clamped);
		}
	}

	/// <summary>onValueChanged fires only when isOn changes.</summary>
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool _isOn;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get { return _isOn; }
			set
			{
				if (_isOn != value)
				{
					_isOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}
}
