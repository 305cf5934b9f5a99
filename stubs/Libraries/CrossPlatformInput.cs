// Stand-in for the outside library UnityStandardAssets.CrossPlatformInput: virtual axes and buttons set by the on-screen stick and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> released = new HashSet<string>();

		public static float GetAxis(string name) {
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		public static bool GetButtonDown(string name) {
			return pressed.Contains(name);
		}

		public static bool GetButtonUp(string name) {
			return released.Contains(name);
		}

		public static void SetButtonDown(string name) {
			pressed.Add(name);
		}

		public static void SetButtonUp(string name) {
			released.Add(name);
		}

		// Host-only, not the library's API: called by EngineHost at the end of each frame; a down or up lasts one frame.
		internal static void EndFrame() {
			pressed.Clear();
			released.Clear();
		}

		// Host-only, not the library's API: called by EngineHost.Reset.
		internal static void HostClear() {
			axes.Clear();
			pressed.Clear();
			released.Clear();
		}
	}

	// The on-screen stick; the host feeds its axes through SetAxis.
	public class Joystick : MonoBehaviour {
	}
}
