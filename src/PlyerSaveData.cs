/*
 * Spawns the player and its saved partners at scene start, and saves each animal as a
 * pipe-separated record in a Hashtable stored through UserPrefs. Records are keyed by the strings
 * "1", "2" and so on, and each holds an ID, name, gender "M" or "F", start position and tint
 * color. When FirstTimeGameRun is false, a new main animal is created and recorded; otherwise
 * records 1 to 3 are loaded and spawned. Start then sets up quests, game data, HUD, tutorial, the
 * cub, quality and game state, and finally gathers the player and partners into Pride.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlyerSaveData : MonoBehaviour {
    #region Variable
    private Controller tempClass;

    //Start position of the player
    public Transform PlayerStartPosition;

    public GameObject AllAnimals;

    public string RecordString;
    #region private variable
    private GameObject temp;
    private int count;
    private string Name,ID;
    #endregion
    #endregion

    /// <summary>
    /// Holds the player first, then every partner. SetPride rebuilds it.
    /// </summary>
    public List<GameObject> Pride;
    //delta data keeps track of the changes in the data which initated by the user.
    public Hashtable PlayerRecord = new Hashtable();

    void Start() {
        UserPrefs.Load();

        if (!UserPrefs.FirstTimeGameRun) {

            Name = Constants.Main_Lion_Names[0];
            // The key is one past the current count, so in an empty table the main record lands at
            // "1".
            count = PlayerRecord.Count;
            temp = (GameObject)Instantiate(Resources.Load("Prefabs/BlackDragon"), PlayerStartPosition.position, Quaternion.identity);
            // The ID is the first main name plus a random integer from 1 to 14, because the
            // integer overload of Random.Range excludes its upper bound.
            ID = Name + Random.Range(1, 15);
           
            tempClass = temp.GetComponent<Controller>();
            tempClass.DataKey = ID;
            // Record layout is ID|Name|M|position|hex tint. LoadRecord splits on '|', reading
            // field 0 as the key and field 2 as the gender.
            RecordString = ID + "|" + Name + "|M|" + PlayerStartPosition.position.ToString() + "|" + temp.transform.FindChild("dragon").GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToHexStringRGB();
            PlayerRecord.Add(++count + "", RecordString);
            SaveRecord();
      
            tempClass.Data = RecordString;
            tempClass.SetData();
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;

        } else {
            LoadRecord();
        }

        SingletonForScripts<QuestManager>.Instance.setQuest();
        SingletonForScripts<GameManager>.Instance.LoadDataAfterUserPrefLoad();
        AllAnimals.SetActive(true);
        SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
        // The HUD hidden here is shown again by startTutorialWithdelay one second later, just
        // before the tutorial starts.
        SingletonForScripts<UIReferenceManager>.Instance.HideHud();
        StartCoroutine(startTutorialWithdelay());

        // From level 3, a cub that has not yet grown up is spawned as a male partner. Otherwise
        // eggs are placed if a cub exists.
        if (UserPrefs.CurrentLevel >= 3 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp) {
            ActiveCubAsPartner();
        } else {
            ActiveCub();
        }

        SingletonForScripts<QualitySetting>.Instance.Start();
        SingletonForScripts<GameManager>.Instance.SetGameState(GameManager.GameState.GamePlay);
        // Runs after the spawning above, so Pride includes the player and every partner present by
        // then.
        SetPride();

        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Start");
        

    }

    private IEnumerator startTutorialWithdelay() {
        yield return new WaitForSeconds(1f);
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial_Start();
    }

    //save the data to the unit
    public void SaveUnit(string ID,string Name,string Gender, Vector3 StartPosition,string tintColor) {
		Debug.Log ("Start position is : "+ StartPosition);
        count = PlayerRecord.Count;
        // Builds the record in the same layout as Start.
        RecordString = ID + "|" + Name +"|" + Gender + "|" + StartPosition.ToString() + "|" + tintColor;
        // Matches the ID against the first field. The match is overwritten in place; otherwise the
        // record is added under the next key.
        for (int i = 0; i < count; i++) {
            
            if ((PlayerRecord[string.Empty + (i + 1)]) != null && PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[0] == ID) {
                Debug.Log("This id is there : " + ID);
                PlayerRecord[string.Empty + (i + 1)] = RecordString;
                SaveRecord();
                return;
            } 
        }

        // A new record logs its count as a "Pride" design event before saving.
        PlayerRecord.Add(++count + "", RecordString);
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Pride " + count);
        SaveRecord();
    }

    //This method is called in the beginning and instantiate the cub 
    public void ActiveCub() {
        if (UserPrefs.hasCub) {
            // Places two eggs, one at each "Cub Area" object.
            Instantiate(Resources.Load("WolfPrefabsRagdoll/Egg"), GameObject.Find("Cub Area").transform.position, Quaternion.identity);
            Instantiate(Resources.Load("WolfPrefabsRagdoll/Egg"), GameObject.Find("Cub Area2").transform.position, Quaternion.identity);
        }
    }

    public void ActiveCubAsPartner() {
        if (UserPrefs.hasCub) {
            // Spawns 15 units along x and -15 along z from the player, with a random name from
            // Lion_Names that also becomes the object name.
            GameObject g = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/DragonMalePartner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15, 0, -15), Quaternion.identity);
            g.GetComponent<Controller>().Name = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];
            g.gameObject.name = g.GetComponent<Controller>().Name;
        }
        
        // These flags are cleared and saved even when no cub existed, so later starts skip this
        // path unless hasCub is set again.
        UserPrefs.hasCub = false;
        UserPrefs.isGrownCubUp = true;
        UserPrefs.Save();
    } 

    //Save the record in the list
    public void SaveRecord() {
        UserPrefs.PlayerRecord = PlayerRecord;
        UserPrefs.Save();
    }

    public void LoadRecord() {
        UserPrefs.Load();
        PlayerRecord = new Hashtable();
        PlayerRecord = UserPrefs.PlayerRecord;

        // Key "1" is always the main animal and must exist. Keys "2" and "3" are optional
        // partners, and the gender field picks the male or female prefab.
        for (int i = 0; i < 3; i++) {
            if (i == 0) {
                temp = (GameObject)Instantiate(Resources.Load("Prefabs/BlackDragon"), PlayerStartPosition.position, Quaternion.identity);
                tempClass = temp.GetComponent<Controller>();

                tempClass.DataKey = PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[0];
                tempClass.Data = PlayerRecord[string.Empty + (i + 1)].ToString();
                tempClass.SetData();
                Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;

            } else {
                if (PlayerRecord[string.Empty + (i + 1)] == null) 
                    continue;
                if (PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[2] == "M") {
                    temp = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/DragonMalePartner"),Vector3.zero, Quaternion.identity);

                    tempClass = temp.GetComponent<Controller>();
                    tempClass.DataKey = PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[0];
                    tempClass.Data = PlayerRecord[string.Empty + (i + 1)].ToString();
                    tempClass.SetData();
                }
                if (PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[2] == "F") {
                    temp = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/DragonFemalePartner"), Vector3.zero, Quaternion.identity);
                    tempClass = temp.GetComponent<Controller>();
                    tempClass.DataKey = PlayerRecord[string.Empty + (i + 1)].ToString().Split('|')[0];
                    tempClass.Data = PlayerRecord[string.Empty + (i + 1)].ToString();
                    tempClass.SetData();
                }
                // Re-enabling the agent after SetData makes it snap onto the NavMesh at the
                // animal's current position.
                temp.GetComponent<NavMeshAgent>().enabled = false;
                temp.GetComponent<NavMeshAgent>().enabled = true;
            }
        }
    }

    public void SetPride() {
        this.Pride = new List<GameObject>();

        this.Pride.Add(GameObject.FindWithTag("Player"));
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
            this.Pride.Add(t);
        }
    }
}
