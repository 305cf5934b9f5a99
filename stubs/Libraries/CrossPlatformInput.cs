// Stand-in for the outside library UnityStandardAssets.CrossPlatformInput: virtual axes and buttons set by the on-screen stick and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>();
		static HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> released = new HashSet<string>();

		public static float GetAxis(string name) {
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string name) {
			return GetAxis(name);
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		public static bool GetButton(string name) {
			return held.Contains(name);
		}

		public static bool GetButtonDown(string name) {
			return pressed.Contains(name);
		}

		public static bool GetButtonUp(string name) {
			return released.Contains(name);
		}

		public static void SetButtonDown(string name) {
			held.Add(name);
			pressed.Add(name);
		}

		public static void SetButtonUp(string name) {
			held.Remove(name);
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
			held.Clear();
			pressed.Clear();
			released.Clear();
		}
	}

	// The on-screen stick; the host feeds its axes through SetAxis.
	public class Joystick : MonoBehaviour {
	}
}
