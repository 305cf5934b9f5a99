// Stand-in for the Unity engine's InputField (UnityEngine.UI): its text, and onEndEdit for when typing ends.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class InputField : Selectable {
		public class SubmitEvent : UnityEvent<string> {
		}

		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();

		internal override void OnCloned() {
			onEndEdit = (SubmitEvent)onEndEdit.Copy();
		}
	}
}
