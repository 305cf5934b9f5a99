using UnityEngine;
using System.Collections;

// The saved game, kept in PlayerPrefs. Load() reads every value (defaults for a new game), Save()
// writes them all. Hashtables are stored as "key=value" entries joined by ';', e.g.
// "1=BlackDragon7|BlackDragon|M|(0.0, 0.0, 0.0)|1A1A1A;2=...", so keys and values must not hold
// ';' and keys must not hold '='.
public static class UserPrefs {

	// True once a game has been saved: the scripts take it as "restore the save". Only Load()
	// reads it, so saving during a new game does not turn that game into a restored one.
	public static bool FirstTimeGameRun;

	public static int CurrentLevel;
	public static float CurrentLevelXP;
	public static int ElectricAttack;
	public static int PowerAttack;
	public static int fruits;
	public static int Meat;
	public static bool hasCub;
	public static bool isGrownCubUp;
	// Stats are offset from 4 by their users, so 4 is the plain start value.
	public static int vitality = 4;
	public static int dexterity = 4;
	public static int Agility = 4;
	public static int QuestIndex;

	// DenID -> "Name|Own"; "1".."3" -> "ID|Name|Gender|Position|TintColorHex".
	public static Hashtable DenRecord = new Hashtable();
	public static Hashtable PlayerRecord = new Hashtable();

	public static void Load() {
		FirstTimeGameRun = PlayerPrefs.GetInt("GameSaved", 0) == 1;
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
		CurrentLevelXP = PlayerPrefs.GetFloat("CurrentLevelXP", 0);
		ElectricAttack = PlayerPrefs.GetInt("ElectricAttack", 0);
		PowerAttack = PlayerPrefs.GetInt("PowerAttack", 0);
		fruits = PlayerPrefs.GetInt("fruits", 0);
		Meat = PlayerPrefs.GetInt("Meat", 0);
		hasCub = PlayerPrefs.GetInt("hasCub", 0) == 1;
		isGrownCubUp = PlayerPrefs.GetInt("isGrownCubUp", 0) == 1;
		vitality = PlayerPrefs.GetInt("vitality", 4);
		dexterity = PlayerPrefs.GetInt("dexterity", 4);
		Agility = PlayerPrefs.GetInt("Agility", 4);
		QuestIndex = PlayerPrefs.GetInt("QuestIndex", 0);
		DenRecord = StringToTable(PlayerPrefs.GetString("DenRecord", string.Empty));
		PlayerRecord = StringToTable(PlayerPrefs.GetString("PlayerRecord", string.Empty));
	}

	public static void Save() {
		PlayerPrefs.SetInt("GameSaved", 1);
		PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
		PlayerPrefs.SetFloat("CurrentLevelXP", CurrentLevelXP);
		PlayerPrefs.SetInt("ElectricAttack", ElectricAttack);
		PlayerPrefs.SetInt("PowerAttack", PowerAttack);
		PlayerPrefs.SetInt("fruits", fruits);
		PlayerPrefs.SetInt("Meat", Meat);
		PlayerPrefs.SetInt("hasCub", hasCub ? 1 : 0);
		PlayerPrefs.SetInt("isGrownCubUp", isGrownCubUp ? 1 : 0);
		PlayerPrefs.SetInt("vitality", vitality);
		PlayerPrefs.SetInt("dexterity", dexterity);
		PlayerPrefs.SetInt("Agility", Agility);
		PlayerPrefs.SetInt("QuestIndex", QuestIndex);
		PlayerPrefs.SetString("DenRecord", TableToString(DenRecord));
		PlayerPrefs.SetString("PlayerRecord", TableToString(PlayerRecord));
		PlayerPrefs.Save();
	}

	static string TableToString(Hashtable table) {
		string text = string.Empty;
		foreach (DictionaryEntry entry in table) {
			if (text != string.Empty) {
				text += ";";
			}
			text += entry.Key + "=" + entry.Value;
		}
		return text;
	}

	static Hashtable StringToTable(string text) {
		Hashtable table = new Hashtable();
		if (text == string.Empty) {
			return table;
		}
		foreach (string entry in text.Split(';')) {
			int split = entry.IndexOf('=');
			if (split > 0) {
				table[entry.Substring(0, split)] = entry.Substring(split + 1);
			}
		}
		return table;
	}
}
