// Stand-in for the Unity engine (no renderer, no sound output): UI components, events and pointer
// handlers as state and listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners are runtime only: Instantiate never copies them (the list is not serialized).
	[Serializable]
	public class UnityEvent {
		[NonSerialized] List<UnityAction> calls;
		List<UnityAction> Calls { get { return calls ?? (calls = new List<UnityAction>()); } }
		public void AddListener(UnityAction call) { Calls.Add(call); }
		public void RemoveAllListeners() { Calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in Calls.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> calls;
		List<UnityAction<T0>> Calls { get { return calls ?? (calls = new List<UnityAction<T0>>()); } }
		public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
		public void RemoveAllListeners() { Calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public class EventSystem : MonoBehaviour { }
	public class PointerEventData {
		public Vector2 position;
		/// <summary>
		/// The EventSystem argument is ignored and nothing but position is ever set, unlike Unity,
		/// where the event keeps its EventSystem and resets its pointer state on construction.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }
	}
}

namespace UnityEngine.Experimental.Advertisements {
	public interface IPurchasingEventSender { }
}

namespace UnityEngine {
	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public Graphic targetGraphic;
		// Falls back to the Image on the same object, as the editor wires it by default.
		public Image image {
			get { if (!targetGraphic) targetGraphic = GetComponent<Image>(); return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	// Event fields are not serialized, so a copy made by Instantiate starts with no listeners.
	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		[NonSerialized] ButtonClickedEvent click;
		public ButtonClickedEvent onClick { get { return click ?? (click = new ButtonClickedEvent()); } set { click = value; } }
	}

	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }
		public float minValue, maxValue = 1f;
		float val;
		[NonSerialized] SliderEvent changed;
		public SliderEvent onValueChanged { get { return changed ?? (changed = new SliderEvent()); } set { changed = value; } }
		public float value {
			get { return val; }
			set {
				// Clamps to the range only; Unity's Slider also rounds to a whole number when
				// wholeNumbers is set, which this stub lacks.
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == val) return;
				val = v; onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue {
			get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
			set { this.value = Mathf.Lerp(minValue, maxValue, value); }
		}
	}

	public class Toggle : Selectable {
		public class ToggleEvent : UnityEvent<bool> { }
		bool on = true;
		[NonSerialized] ToggleEvent changed;
		public ToggleEvent onValueChanged { get { return changed ?? (changed = new ToggleEvent()); } set { changed = value; } }
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}

	public class Dropdown : Selectable {
		public class DropdownEvent : UnityEvent<int> { }
		[Serializable] public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
		public List<OptionData> options = new List<OptionData>();
		int val;
		[NonSerialized] DropdownEvent changed;
		public DropdownEvent onValueChanged { get { return changed ?? (changed = new DropdownEvent()); } set { changed = value; } }
		public int value {
			get { return val; }
			set {
				int v = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value;
				if (v == val) return;
				val = v; onValueChanged.Invoke(v);
			}
		}
	}

	public class CanvasScaler : MonoBehaviour {
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
