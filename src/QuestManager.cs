using UnityEngine;
using UnityEngine.UI;

// Shows the current quest on the Text under the HUD object "Quest" (if there is one) and in
// CurrentQuest; the quest reached is kept in UserPrefs.QuestIndex.
public class QuestManager : SingletonForScripts<QuestManager> {

	// Task names as the scripts send them; "Den" is done by marking any den (its DenName is sent).
	public string[] QuestTasks = { "Water", "Den", "FindGold", "FindElectricAtack", "ElectricAttack", "FindPowerAtack", "PowerAttack", "Mate", "ElephantGraveyard" };
	public string[] QuestTexts = {
		"Drink water",
		"Mark a den as yours",
		"Find gold",
		"Find an electric attack",
		"Use the electric attack",
		"Find a power attack",
		"Use the power attack",
		"Mate in your den",
		"Visit the elephant graveyard"
	};
	public int QuestXp = 50;
	public string CurrentQuest;

	public void setQuest() {
		if (UserPrefs.QuestIndex < QuestTasks.Length) {
			CurrentQuest = QuestTexts[UserPrefs.QuestIndex];
		} else {
			CurrentQuest = "All quests done";
		}
		GameObject quest = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Quest");
		if (quest != null && quest.GetComponentInChildren<Text>() != null) {
			quest.GetComponentInChildren<Text>().text = CurrentQuest;
		}
	}

	// Completes the current quest when task is its task: XP, next quest, saved.
	public void TaskQuestCheck(string task) {
		if (UserPrefs.QuestIndex >= QuestTasks.Length || !IsCurrentTask(task)) {
			return;
		}
		Debug.Log("Quest done: " + QuestTexts[UserPrefs.QuestIndex]);
		UserPrefs.QuestIndex++;
		UserPrefs.Save();
		if (GameObject.FindWithTag("LevelManager")) {
			GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().IncreaseInXp(QuestXp);
		}
		setQuest();
	}

	bool IsCurrentTask(string task) {
		string current = QuestTasks[UserPrefs.QuestIndex];
		if (current == task) {
			return true;
		}
		if (current == "Den") {
			foreach (DenScript den in FindObjectsOfType<DenScript>()) {
				if (den.DenName == task) {
					return true;
				}
			}
		}
		return false;
	}
}
