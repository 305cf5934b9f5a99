using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Expects the in-game HUD object tagged "InGameHud"; buttons and parts ("Eat", "Controlls",
// "Level"...) are found by object name anywhere under it, hidden ones included.
public class UIReferenceManager : SingletonForScripts<UIReferenceManager> {

	private GameObject InGameHud;
	private Dictionary<string, GameObject> Found = new Dictionary<string, GameObject>();

	public void ShowButton(string buttonName) {
		GameObject button = GetButtonReferance(buttonName);
		if (button != null) {
			button.SetActive(true);
		}
	}

	public void HideButton(string buttonName) {
		GameObject button = GetButtonReferance(buttonName);
		if (button != null) {
			button.SetActive(false);
		}
	}

	// Null when the HUD has no object of that name.
	public GameObject GetButtonReferance(string buttonName) {
		GameObject button;
		if (Found.TryGetValue(buttonName, out button) && button != null) {
			return button;
		}
		if (GetHud() == null) {
			return null;
		}
		Transform child = FindUnder(GetHud().transform, buttonName);
		button = child != null ? child.gameObject : null;
		Found[buttonName] = button;
		return button;
	}

	// The HUD is faded out by its CanvasGroup instead of deactivated, because scripts keep finding
	// "InGameHud", "TopStats" and "PlayerStatsArea" while it is hidden.
	public void HideHud() {
		if (GetHud() != null) {
			HudGroup().alpha = 0;
		}
	}

	public void ShowHud() {
		if (GetHud() != null) {
			HudGroup().alpha = 1;
		}
	}

	public void HideSpecificHud(string partName) {
		HideButton(partName);
	}

	public void ShowSpecificHud(string partName) {
		ShowButton(partName);
	}

	// Puts the sprite loaded from Resources by that name on the button's Image.
	public void ChnageSpriteTo(string buttonName, string spriteName) {
		GameObject button = GetButtonReferance(buttonName);
		if (button != null && button.GetComponent<Image>() != null) {
			button.GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteName);
		}
	}

	GameObject GetHud() {
		if (InGameHud == null) {
			InGameHud = GameObject.FindWithTag("InGameHud");
		}
		return InGameHud;
	}

	CanvasGroup HudGroup() {
		if (GetHud().GetComponent<CanvasGroup>() == null) {
			GetHud().AddComponent<CanvasGroup>();
		}
		return GetHud().GetComponent<CanvasGroup>();
	}

	// Depth first over all children, active or not.
	Transform FindUnder(Transform parent, string childName) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.name == childName) {
				return child;
			}
			Transform found = FindUnder(child, childName);
			if (found != null) {
				return found;
			}
		}
		return null;
	}
}
