using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the scene and the prefabs: a plain object, a UI element placed in screen
/// pixels, a HUD button, a label, and the wiring a scene's Inspector would hold.
/// </summary>
public static class Make {

	public static GameObject Obj(string name, Transform parent, Vector3 position, string tag = null) {
		GameObject obj = new GameObject(name);
		if (parent != null) {
			obj.transform.SetParent(parent);
		}
		obj.transform.position = position;
		if (tag != null) {
			obj.tag = tag;
		}
		return obj;
	}

	// A capsule along z standing 1.5 above the object's feet, as the creatures' colliders are.
	public static CapsuleCollider Capsule(GameObject obj, float radius, float height, bool trigger) {
		CapsuleCollider capsule = obj.AddComponent<CapsuleCollider>();
		capsule.radius = radius;
		capsule.height = height;
		capsule.center = new Vector3(0, 1.5f, 0);
		capsule.direction = 2;
		capsule.isTrigger = trigger;
		return capsule;
	}

	public static GameObject Child(string name, GameObject parent, Vector3 localPosition, bool active = true) {
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform);
		obj.transform.localPosition = localPosition;
		obj.SetActive(active);
		return obj;
	}

	// A UI element centred at screen pixel (x, y) (screen-space overlay: its world position is its
	// screen position).
	public static GameObject UI(string name, Transform parent, float x, float y, float w, float h) {
		GameObject obj = new GameObject(name, typeof(RectTransform));
		if (parent != null) {
			obj.transform.SetParent(parent);
		}
		RectTransform rect = obj.GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(w, h);
		rect.position = new Vector3(x, y, 0);
		return obj;
	}

	// A HUD element the scripts show, hide or read by name; HudItem lets the screen print list it.
	public static GameObject Panel(string name, Transform parent, float x, float y, float w, float h, bool active = true) {
		GameObject obj = UI(name, parent, x, y, w, h);
		obj.AddComponent<Image>();
		obj.AddComponent<HudItem>();
		obj.SetActive(active);
		return obj;
	}

	public static GameObject Button(string name, Transform parent, float x, float y, bool active = true) {
		GameObject obj = Panel(name, parent, x, y, 90, 90, active);
		obj.AddComponent<Button>();
		return obj;
	}

	// A storage button: its Storage runs method (CollectItem or DropItem) for fruit or meat.
	public static GameObject StorageButton(string name, Transform parent, float x, float y, float w, float h, bool fruit, string method) {
		GameObject button = UI(name, parent, x, y, w, h);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		Storage storage = button.AddComponent<Storage>();
		storage.Fruit = fruit;
		storage.Meat = !fruit;
		OnClick(button, storage, method);
		return button;
	}

	public static Text Label(string name, Transform parent, float x, float y, string text = "") {
		GameObject obj = UI(name, parent, x, y, 160, 30);
		Text label = obj.AddComponent<Text>();
		label.text = text;
		return label;
	}

	// Wires a Button's On Click to target.method(arg).
	public static HostWire OnClick(GameObject button, Object target, string method, string arg = null) {
		HostWire wire = Wire(button, target);
		wire.Click = method;
		wire.Arg = arg;
		return wire;
	}

	// Wires an EventTrigger's Pointer Down and Pointer Up to target.down() and target.up().
	public static HostWire OnPointer(GameObject button, Object target, string down, string up) {
		HostWire wire = Wire(button, target);
		wire.Down = down;
		wire.Up = up;
		return wire;
	}

	static HostWire Wire(GameObject obj, Object target) {
		HostWire wire = obj.GetComponent<HostWire>();
		if (wire == null) {
			wire = obj.AddComponent<HostWire>();
		}
		wire.Target = target;
		return wire;
	}
}

/// <summary>Marks a HUD element for the screen print.</summary>
public class HudItem : MonoBehaviour {
}
