// Stand-in for the Unity engine: UI components, UnityEvent and the event system (no layout here, so the pointer is over no UI).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}

}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour {
		internal static readonly List<EventSystem> systems = new List<EventSystem>();
		public static EventSystem current {
			get => systems.Count > 0 ? systems[0] : null;
			set { systems.Remove(value); if (value != null) systems.Insert(0, value); }
		}
		void OnEnable() { systems.Add(this); }
		void OnDisable() { systems.Remove(this); }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int pointerId) => false;
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public Vector2 position { get; set; }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult {
		public GameObject gameObject { get; set; }
		public float distance;
	}
}

namespace UnityEngine.UI {
	public class Graphic : UIBehaviour {
		public Color color { get; set; } = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic {
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class RawImage : MaskableGraphic {
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic {
		public string text { get; set; } = "";
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class ScrollRect : UIBehaviour {
		/// <summary>
		/// The value is only stored here; setting it in Unity scrolls the content.
		/// </summary>
		public float verticalNormalizedPosition { get; set; } = 1;
	}

	public class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup {
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
		public int constraintCount { get; set; } = 2;
	}
}
