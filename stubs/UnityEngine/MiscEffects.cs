// Stand-in for the Unity engine's ParticleSystem, Sprite, CanvasGroup and Gizmos (UnityEngine): data only, nothing is drawn.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public float startRotation;
	}

	public class Sprite : Object {
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
	}

	// Editor drawing: nothing to draw without the editor.
	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}
}
