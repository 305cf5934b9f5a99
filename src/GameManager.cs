using UnityEngine;

// Expects HUD buttons "PowerAttack", "PowerAttackLock", "ElectricAttack", "ElectricAttackLock"
// (the lock buttons call ControllerUi.OnLockButtonPress) and an EffectReferance effect "TimeTravel".
public class GameManager : SingletonForScripts<GameManager> {

	public enum GameState {
		GamePlay
	}

	public GameState CurrentGameState;

	public void SetGameState(GameState state) {
		CurrentGameState = state;
	}

	// Every den reads or writes its ownership record once UserPrefs is loaded.
	public void LoadDataAfterUserPrefLoad() {
		foreach (DenScript den in FindObjectsOfType<DenScript>()) {
			den.Call_At_Start();
		}
	}

	// A held charge shows the attack button, none shows its lock button instead.
	public void SpecialAttackButtons() {
		ShowAttackOrLock("PowerAttack", UserPrefs.PowerAttack);
		ShowAttackOrLock("ElectricAttack", UserPrefs.ElectricAttack);
	}

	void ShowAttackOrLock(string attack, int charges) {
		UIReferenceManager ui = SingletonForScripts<UIReferenceManager>.Instance;
		if (charges > 0) {
			ui.ShowButton(attack);
			ui.HideButton(attack + "Lock");
		} else {
			ui.HideButton(attack);
			ui.ShowButton(attack + "Lock");
		}
	}

	// Shown for the six seconds the sleep lasts (Controller.StartTimeTravel to EndTimeTravel).
	public void Start_TimeTravel() {
		SingletonForScripts<EffectReferance>.Instance.ShowEffect("TimeTravel");
		Invoke("End_TimeTravel", 6f);
	}

	void End_TimeTravel() {
		SingletonForScripts<EffectReferance>.Instance.HideEffect("TimeTravel");
	}
}
