// Stand-in for the Unity engine's EventSystem (UnityEngine.EventSystems): tells whether the finger is on a button or input field.
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		static EventSystem instance;

		public static EventSystem current {
			get {
				if (instance == null)
					instance = new GameObject("EventSystem").AddComponent<EventSystem>();
				return instance;
			}
		}

		// Any pointer id means the one finger (Input.HostTouch).
		public bool IsPointerOverGameObject(int pointerId = -1) {
			if (!Input.GetMouseButton(0))
				return false;
			Vector2 point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			foreach (Button button in Object.FindObjectsOfType<Button>()) {
				if (button.enabled && Under(button, point))
					return true;
			}
			foreach (InputField field in Object.FindObjectsOfType<InputField>()) {
				if (field.enabled && Under(field, point))
					return true;
			}
			return false;
		}

		static bool Under(Component element, Vector2 point) {
			if (!element.gameObject.activeInHierarchy)
				return false;
			RectTransform rt = element.GetComponent<RectTransform>();
			if (rt == null)
				return false;
			Vector2 local;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, point, null, out local);
			return rt.rect.Contains(local);
		}
	}
}
