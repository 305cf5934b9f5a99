// Stand-in for the Unity engine's Image (UnityEngine.UI): its sprite and fill amount.
namespace UnityEngine.UI {
	public class Image : MaskableGraphic {
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}
}
