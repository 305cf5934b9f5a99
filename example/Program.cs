using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host's part of a game start: resets the engine stand-in, sets the save folder, registers the
/// prefabs, builds the scene, runs the first frame, then plays typed lines (the touch screen):
///   press NAME | press ENTRY/BUTTON   tap a shown button (its On Click); ENTRY is a pride member's name
///   down NAME, up NAME                press and release a held button (Up, Down, Eat, Drink)
///   stick H V                         hold the joystick at H,V until the next stick line
///   lift V                            hold the lift axis (flight scene)
///   tap X Y                           touch screen pixel X,Y for one frame (a button there is clicked)
///   hit N                             an enemy bites the leader for N (Controller.gethit, as the AI graphs call it)
///   type NAME TEXT                    type TEXT into the input field NAME (or ENTRY/NameField), end the edit
///   wait S                            run S seconds of frames
///   show                              print the screen
/// </summary>
public class Play {

	public string StartText;
	readonly bool flight;

	public Play(string saveFolder, bool flight = false) {
		this.flight = flight;
		Directory.CreateDirectory(saveFolder);
		StartText = Capture(() => {
			EngineHost.Reset();
			EngineHost.SaveFolder = saveFolder;
			EngineHost.BeginScene();
			Prefabs.Register();
			EngineHost.EndScene();
			EngineHost.AnimationEvents = new System.Collections.Generic.Dictionary<string, Action<Animator>>();
			// The FlyAttack clip's event throws the fireball at the tapped point.
			EngineHost.AnimationEvents["FlyAttack"] = animator => {
				TapControl tap = animator.GetComponent<TapControl>();
				if (tap != null && animator.CompareTag("Player")) {
					tap.throwFireBall();
				}
			};
			// The take-off clip's event lets the dragon climb.
			EngineHost.AnimationEvents["FlyBegin"] = animator => {
				Controller controller = animator.GetComponent<Controller>();
				if (controller != null) {
					controller.setFly();
				}
			};
			EngineHost.SceneLoader = level => BuildScene();
			BuildScene();
			EngineHost.Step();
		});
	}

	void BuildScene() {
		if (flight) {
			FlightScene.Build();
		} else {
			OverworldScene.Build();
		}
	}

	public string Do(string line) {
		return Capture(() => Run(line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)));
	}

	void Run(string[] w) {
		if (w.Length == 0) {
			return;
		}
		switch (w[0]) {
		case "press":
			Press(w[1]);
			break;
		case "down":
		case "up":
			Hold(w[1], w[0] == "down");
			break;
		case "stick":
			CrossPlatformInputManager.SetAxis("Horizontal", Number(w[1]));
			CrossPlatformInputManager.SetAxis("Vertical", Number(w[2]));
			break;
		case "lift":
			CrossPlatformInputManager.SetAxis("LiftAxis", Number(w[1]));
			break;
		case "tap":
			Tap(Number(w[1]), Number(w[2]));
			break;
		case "hit":
			GameObject.FindWithTag("Player").GetComponent<Controller>().gethit(Number(w[1]));
			break;
		case "type":
			Type(w[1], w.Length > 2 ? w[2] : "");
			break;
		case "wait":
			EngineHost.Run(Number(w[1]));
			break;
		case "show":
			Console.Write(ScreenPrinter.Show());
			break;
		default:
			Console.WriteLine("? unknown line: " + string.Join(" ", w));
			break;
		}
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	void Press(string name) {
		GameObject obj = Shown(name);
		if (obj == null) {
			return;
		}
		HostWire wire = obj.GetComponent<HostWire>();
		if (obj.GetComponent<Button>() != null) {
			obj.GetComponent<Button>().onClick.Invoke();
		} else if (wire != null) {
			wire.PointerDown();
			wire.PointerUp();
		} else {
			Console.WriteLine("? " + name + " is not a button");
		}
	}

	void Hold(string name, bool down) {
		GameObject obj = Shown(name);
		HostWire wire = obj == null ? null : obj.GetComponent<HostWire>();
		if (wire == null) {
			if (obj != null) {
				Console.WriteLine("? " + name + " is not a held button");
			}
		} else if (down) {
			wire.PointerDown();
		} else {
			wire.PointerUp();
		}
	}

	// The finger is down for one frame and up for the next; on release a button under it is clicked, as the event system does.
	void Tap(float x, float y) {
		Input.HostTouch(new Vector3(x, y, 0));
		EngineHost.Step();
		Input.HostTouch(null);
		EngineHost.Step();
		Button hit = null;
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>()) {
			RectTransform rect = button.GetComponent<RectTransform>();
			Vector2 local = new Vector2(x - rect.position.x, y - rect.position.y);
			if (button.enabled && rect.rect.Contains(local)) {
				hit = button;
			}
		}
		if (hit != null) {
			Console.WriteLine("(tapped " + hit.name + ")");
			hit.onClick.Invoke();
		}
	}

	void Type(string name, string text) {
		GameObject obj = Shown(name);
		InputField field = obj == null ? null : obj.GetComponent<InputField>();
		if (field == null) {
			if (obj != null) {
				Console.WriteLine("? " + name + " is not an input field");
			}
			return;
		}
		field.text = text;
		field.onEndEdit.Invoke(text);
	}

	// A shown UI element by name, "parent/child" path, or ENTRY/ELEMENT in a pride member's HUD entry.
	static GameObject Shown(string name) {
		GameObject found = null;
		string[] parts = name.Split(new char[] { '/' }, 2);
		if (parts.Length == 2) {
			foreach (PlayerHealthSystem entry in UnityEngine.Object.FindObjectsOfType<PlayerHealthSystem>()) {
				if (entry.LionName.text == parts[0] || (entry.StatsOf != null && entry.StatsOf.name == parts[0])) {
					Transform child = entry.transform.FindChild(parts[1]);
					found = child == null ? null : child.gameObject;
				}
			}
		}
		if (found == null) {
			found = GameObject.Find(name);
		}
		if (found == null) {
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
				if (t.name == name || t.name == name + "(Clone)") {
					found = t.gameObject;
				}
			}
		}
		if (found == null) {
			Console.WriteLine("? " + name + " is not on the screen");
		} else if (HudHidden(found.transform)) {
			Console.WriteLine("? the HUD is hidden");
			found = null;
		}
		return found;
	}

	// UIReferenceManager.HideHud fades the HUD out (its CanvasGroup): its buttons are out of reach.
	static bool HudHidden(Transform t) {
		for (; t != null; t = t.parent) {
			if (t.CompareTag("InGameHud")) {
				return t.GetComponent<CanvasGroup>().alpha == 0;
			}
		}
		return false;
	}

	static string Capture(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} catch (Exception e) {
			// Like Unity: the exception is logged and the game goes on.
			if (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static void Main(string[] args) {
		string folder = Environment.GetEnvironmentVariable("DRAGON_SAVE");
		if (string.IsNullOrEmpty(folder)) {
			folder = Path.Combine(Directory.GetCurrentDirectory(), ".save");
		}
		Play play = new Play(folder, args.Length > 0 && args[0] == "flight");
		Console.Write(play.StartText);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) {
				Console.WriteLine("> " + line);
			}
			Console.Write(play.Do(line));
		}
	}
}
