// Stand-in for the Unity engine's Input, Touch and KeyCode (UnityEngine): one finger on a touch screen, fed by the host.
namespace UnityEngine {
	public enum KeyCode {
		Space = 32
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		static bool touching;
		static bool pressed;
		static Vector3 position;

		// A phone has no keyboard.
		public static bool GetKey(KeyCode key) {
			return false;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && touching;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && pressed;
		}

		public static Vector3 mousePosition {
			get { return position; }
		}

		// Host-only, not Unity API: the finger touches (or moves to) screenPos; null lifts it.
		public static void HostTouch(Vector3? screenPos) {
			if (screenPos.HasValue) {
				if (!touching)
					pressed = true;
				touching = true;
				position = screenPos.Value;
			} else {
				touching = false;
			}
		}

		// Host-only, not Unity API: called by EngineHost at the end of each frame; a press lasts one frame.
		internal static void EndFrame() {
			pressed = false;
		}

		// Host-only, not Unity API: called by EngineHost.Reset.
		internal static void HostClear() {
			touching = false;
			pressed = false;
			position = Vector3.zero;
		}
	}
}
