// Stand-in for the Unity engine's RectTransformUtility (UnityEngine): screen-space overlay UI, where a RectTransform's position is its screen position.
namespace UnityEngine {
	public static class RectTransformUtility {
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			Vector3 position = rect.position;
			localPoint = new Vector2(screenPoint.x - position.x, screenPoint.y - position.y);
			return true;
		}
	}
}
