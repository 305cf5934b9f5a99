// Stand-in for the Unity engine's Camera and Screen (UnityEngine): a perspective camera over a screen of settable size.
namespace UnityEngine {
	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				foreach (Camera cam in Object.FindObjectsOfType<Camera>()) {
					if (cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float x = (position.x / Screen.width * 2f - 1f) * tanHalf * aspect;
			float y = (position.y / Screen.height * 2f - 1f) * tanHalf;
			Vector3 direction = transform.rotation * new Vector3(x, y, 1f);
			return new Ray(transform.position, direction.normalized);
		}

		// z is the distance in front of the camera, as Unity gives it.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			float x = (local.x / (local.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width;
			float y = (local.y / (local.z * tanHalf) + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}
	}
}
