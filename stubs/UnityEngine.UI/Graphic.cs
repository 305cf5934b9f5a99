// Stand-in for the Unity engine's Graphic and MaskableGraphic (UnityEngine.UI): a UI element's colour; nothing is drawn.
namespace UnityEngine.UI {
	public abstract class Graphic : MonoBehaviour {
		public Color color = Color.white;

		public RectTransform rectTransform {
			get { return GetComponent<RectTransform>(); }
		}

		// No fading is drawn: the alpha goes straight to its target.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			Color c = color;
			c.a = alpha;
			color = c;
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}
}
