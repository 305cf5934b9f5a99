using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// What the scene's Inspector wires on one UI element, kept the way Unity keeps a persistent call:
/// a target object, a method name and an argument. Click is a Button's On Click, Down and Up an
/// EventTrigger's Pointer Down/Up, EndEdit an InputField's On End Edit, InputButton the name of a
/// CrossPlatformInput button handler. Held on the element itself, so a cloned prefab calls its own
/// clone (Instantiate remaps Target).
/// </summary>
public class HostWire : MonoBehaviour {

	public Object Target;
	public string Click;
	public string Down;
	public string Up;
	public string EndEdit;
	public string Arg;
	public string InputButton;

	void Awake() {
		Button button = GetComponent<Button>();
		if (button != null && Click != null) {
			button.onClick.AddListener(() => Call(Click));
		}
		InputField field = GetComponent<InputField>();
		if (field != null && EndEdit != null) {
			field.onEndEdit.AddListener(text => Call(EndEdit));
		}
	}

	public void PointerDown() {
		if (InputButton != null) {
			CrossPlatformInputManager.SetButtonDown(InputButton);
		} else if (Down != null) {
			Call(Down);
		}
	}

	public void PointerUp() {
		if (InputButton != null) {
			CrossPlatformInputManager.SetButtonUp(InputButton);
		} else if (Up != null) {
			Call(Up);
		}
	}

	void Call(string method) {
		MethodInfo info = Target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		ParameterInfo[] parameters = info.GetParameters();
		object[] args = new object[parameters.Length];
		if (parameters.Length == 1) {
			if (parameters[0].ParameterType == typeof(InputField)) {
				args[0] = GetComponent<InputField>();
			} else if (parameters[0].ParameterType == typeof(bool)) {
				args[0] = !((GameObject)Target).activeSelf;
			} else {
				args[0] = Arg;
			}
		}
		info.Invoke(Target, args);
	}
}
