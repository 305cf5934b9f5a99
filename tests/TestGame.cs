using System.IO;
using UnityEngine;

// Starts the example's overworld (or flight) scene on a fresh save folder of its own.
static class TestGame {
	public static string NewFolder() {
		return Path.Combine(Path.GetTempPath(), "dragon-test-" + System.Guid.NewGuid());
	}

	public static Play Start(bool flight = false) {
		return new Play(NewFolder(), flight);
	}

	// A HUD element by name, shown or not.
	public static GameObject Hud(string name) {
		return SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance(name);
	}

	public static Controller Leader() {
		return GameObject.FindWithTag("Player").GetComponent<Controller>();
	}
}
