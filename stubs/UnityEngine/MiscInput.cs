// Stand-in for the Unity engine's Input, Touch, TouchPhase and KeyCode (UnityEngine): one finger on a touch screen, fed by the host.
namespace UnityEngine {
	public enum KeyCode {
		Space = 32
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input {
		static bool touching;
		static bool pressed;
		static bool released;
		static Vector3 position;
		static Vector3 delta;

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

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && released;
		}

		public static Vector3 mousePosition {
			get { return position; }
		}

		public static int touchCount {
			get { return touching ? 1 : 0; }
		}

		public static Touch GetTouch(int index) {
			Touch touch = new Touch();
			touch.position = new Vector2(position.x, position.y);
			touch.deltaPosition = new Vector2(delta.x, delta.y);
			touch.phase = pressed ? TouchPhase.Began : (delta.x != 0f || delta.y != 0f ? TouchPhase.Moved : TouchPhase.Stationary);
			return touch;
		}

		// Host-only, not Unity API: the finger touches (or moves to) screenPos; null lifts it.
		public static void HostTouch(Vector3? screenPos) {
			if (screenPos.HasValue) {
				if (touching) {
					delta = delta + (screenPos.Value - position);
				} else {
					pressed = true;
					delta = Vector3.zero;
				}
				touching = true;
				position = screenPos.Value;
			} else if (touching) {
				touching = false;
				released = true;
				delta = Vector3.zero;
			}
		}

		// Host-only, not Unity API: called by EngineHost at the end of each frame; a press or release lasts one frame.
		internal static void EndFrame() {
			pressed = false;
			released = false;
			delta = Vector3.zero;
		}

		// Host-only, not Unity API: called by EngineHost.Reset.
		internal static void HostClear() {
			touching = false;
			pressed = false;
			released = false;
			position = Vector3.zero;
			delta = Vector3.zero;
		}
	}
}
