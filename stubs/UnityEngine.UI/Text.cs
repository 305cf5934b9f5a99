// Stand-in for the Unity engine's Text (UnityEngine.UI): a label's string.
namespace UnityEngine.UI {
	public class Text : MaskableGraphic {
		public string text = "";
	}
}
