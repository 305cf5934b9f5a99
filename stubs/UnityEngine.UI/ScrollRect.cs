// Stand-in for the Unity engine's ScrollRect (UnityEngine.UI): keeps the scroll position as normalized values (0..1).
namespace UnityEngine.UI {
	public class ScrollRect : MonoBehaviour {
		public RectTransform content;
		public float horizontalNormalizedPosition;
		public float verticalNormalizedPosition;
	}
}
