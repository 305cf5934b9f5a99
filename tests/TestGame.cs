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

	// Turns for `turn` seconds (30 degrees a second; negative turns left), then walks ahead `ahead`
	// seconds and stops; returns what was printed on the way.
	public static string Walk(Play play, double turn, double ahead) {
		string said = "";
		if (turn != 0) {
			said += play.Do(turn > 0 ? "stick 1 0" : "stick -1 0");
			said += play.Do("wait " + System.Math.Abs(turn));
		}
		said += play.Do("stick 0 1");
		said += play.Do("wait " + ahead);
		said += play.Do("stick 0 0");
		return said + play.Do("wait 0.2");
	}

	public static Controller Leader() {
		return GameObject.FindWithTag("Player").GetComponent<Controller>();
	}
}
