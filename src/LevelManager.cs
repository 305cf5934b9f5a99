using UnityEngine;
using UnityEngine.UI;

// On the object tagged "LevelManager" (beside PlyerSaveData). DenStats is the HUD panel "DenStats"
// (found by name if not set); the level label is the Text under the HUD object "Level".
public class LevelManager : MonoBehaviour {

	public GameObject DenStats;

	void Start() {
		if (DenStats == null) {
			DenStats = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("DenStats");
		}
	}

	// XP adds up over the game; each level ends at its Constants.LevelEndXp total.
	public void IncreaseInXp(int xp) {
		UserPrefs.CurrentLevelXP += xp;
		while (UserPrefs.CurrentLevel < Constants.LevelEndXp.Length - 1 && UserPrefs.CurrentLevelXP >= Constants.LevelEndXp[UserPrefs.CurrentLevel]) {
			UserPrefs.CurrentLevel++;
		}
		GameObject level = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Level");
		if (level != null && level.GetComponentInChildren<Text>() != null) {
			// Shown 1-based, as PlayerSelectionSystem writes it.
			level.GetComponentInChildren<Text>().text = "Lvl : " + (UserPrefs.CurrentLevel + 1).ToString();
		}
		UserPrefs.Save();
	}
}
