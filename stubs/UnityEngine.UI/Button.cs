// Stand-in for the Unity engine's Selectable and Button (UnityEngine.UI): a button is pressed by invoking onClick.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Selectable : MonoBehaviour {
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override void OnCloned() {
			onClick = (ButtonClickedEvent)onClick.Copy();
		}
	}
}
