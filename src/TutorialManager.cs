using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// On the object tagged "TutorialManager". The hint is TutorialHint, or else the HUD object
// "Tutorial"; it shows on a new game and goes when the player first moves the stick.
public class TutorialManager : MonoBehaviour {

	public GameObject TutorialHint;
	private bool waitForMove;

	public void Tutorial_Start() {
		if (TutorialHint == null) {
			TutorialHint = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Tutorial");
		}
		if (TutorialHint == null) {
			return;
		}
		// FirstTimeGameRun false is a new game.
		waitForMove = !UserPrefs.FirstTimeGameRun;
		TutorialHint.SetActive(waitForMove);
	}

	void Update() {
		if (waitForMove && (CrossPlatformInputManager.GetAxis("Vertical") != 0 || CrossPlatformInputManager.GetAxis("Horizontal") != 0)) {
			waitForMove = false;
			TutorialHint.SetActive(false);
		}
	}
}
