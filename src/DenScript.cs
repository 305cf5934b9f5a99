/*
 * Stores each den's name and ownership in UserPrefs.DenRecord as a "Name|Own" string keyed by
 * DenID. Stored fruit and meat counts live in UserPrefs.fruits and UserPrefs.Meat, which every den
 * reads and writes alike. Depending on UserPrefs.FirstTimeGameRun, Call_At_Start either writes
 * this den's current values or loads them back. The add and remove methods reload the shared
 * counts, change them, save them and refresh the stats panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DenScript : MonoBehaviour {

    public string DenID = string.Empty;
    public string DenName = string.Empty;
    public bool OwnDen = false;
    GameObject temp;
    int count = 0;
    public int FruitAmount = 0;
    public int MeatAmount = 0;
    public string RecordString;
    public Hashtable DenRecord = new Hashtable();

    #region Call Made In Overworld
    public void Call_At_Start()
    {
        if (!UserPrefs.FirstTimeGameRun)
        {         
            // When FirstTimeGameRun is false, the values set on this component are written as the
            // record instead of being read.
            DenSave(DenID, DenName, OwnDen);
        }
        else
        {
            UserPrefs.Load();
            DenRecord = UserPrefs.DenRecord;
            // DenRecord must already hold DenID here, because a missing key returns null and
            // ToString then throws.
            RecordString = DenRecord[DenID].ToString();
            setDenValues(DenRecord[DenID].ToString());
         
        }
    }

    public void saveRecord()
    {
        SingletonForScripts<QuestManager>.Instance.TaskQuestCheck(DenName);
        DenSave(DenID, DenName, OwnDen);
    }

    void setDenValues(string value)
    {
        // For example, "River Den|True" gives DenName "River Den" and OwnDen true. A name
        // containing '|' would be cut at the bar.
        string[] DenValues = value.Split('|');
        DenName = DenValues[0];
        OwnDen = bool.Parse(DenValues[1]);
    }

    public void DisplayStats()
    {
        if (GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats == null)
            return;

        if (!GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text>())
            return;

        if (OwnDen)
        {
            // The stats text shows the den name on one line and its ownership on the next.
            GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text>().text = "" + DenName + "\nOwned? : YES";

            if (GameObject.FindWithTag("StoragePanel"))
            {
                LoadData();
                GameObject.FindWithTag("StoragePanel").SetActive(true);
                GameObject.FindWithTag("StoragePanel").transform.FindChild("Meat").transform.GetChild(0).GetComponent<Text>().text = MeatAmount.ToString();
            }
        }
        else if (!OwnDen)
        {
            GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text>().text = "" + DenName + "\nOwned? : NO";
            if (GameObject.FindWithTag("StoragePanel"))
                GameObject.FindWithTag("StoragePanel").SetActive(false);
        }

    }

    private void DenSave(string ID, string Name, bool Own)
    {
        // A bool concatenates as "True" or "False", the text bool.Parse in setDenValues reads
        // back.
        RecordString = Name + "|" + Own;
        // Assigning to an existing key avoids the duplicate-key exception that Hashtable.Add
        // throws.
        if (UserPrefs.DenRecord.ContainsKey(ID))
        {
            UserPrefs.DenRecord[ID] = RecordString;
        }
        else
        {
            UserPrefs.DenRecord.Add(ID, RecordString);
        }
        SaveRecord();
    }

    private void SaveRecord()
    {
        UserPrefs.Save();
    }

    public void AddFruit()
    {
        if (OwnDen)
        {
            // Reloading first picks up changes that other dens made to the shared counts.
            LoadData();
            FruitAmount++;
            SaveData();
            DisplayStats();
        }
    }

    public void RemoveFruit()
    {
        if (OwnDen)
        {
            LoadData();
            if (FruitAmount>0)
            {
                FruitAmount--;
                // The dropped fruit appears one unit along world z from the object tagged
                // "Player".
                GameObject FruitObject = (GameObject)Instantiate(Resources.Load("FruitObject"), GameObject.FindWithTag("Player").transform.position + new Vector3(0, 0, 1), Quaternion.identity);
                FruitObject.name = "Fruit";
            }
            // After the guarded decrement the count cannot drop below zero, and a negative stored
            // count is reset to zero here.
            if (FruitAmount <= 0)
            {
                FruitAmount = 0;
            }
            SaveData();
            DisplayStats();
        }

    }

    public void AddMeat()
    {
        if (OwnDen)
        {
            LoadData();
            MeatAmount++;
            SaveData();
            DisplayStats();
        }
    }

    public void RemoveMeat()
    {
        if (OwnDen)
        {
            LoadData();
            if (MeatAmount > 0)
            {
                MeatAmount--;
                // Meat is loaded from the "Meat/Meat" resource and placed one unit along z from
                // the player, the same way fruit is.
                GameObject MeatObject = (GameObject)Instantiate(Resources.Load("Meat/Meat"), GameObject.FindWithTag("Player").transform.position + new Vector3(0, 0, 1), Quaternion.identity);
                MeatObject.name = "Meat";
            }
            if (MeatAmount <= 0)
            {
                MeatAmount = 0;
            }
            SaveData();
            DisplayStats();
        }
    }

    /// <summary>
    /// The counts are written to the shared UserPrefs fields and saved at once, so the next
    /// LoadData in any den sees them.
    /// </summary>
    void SaveData()
    {
        UserPrefs.fruits = FruitAmount;
        UserPrefs.Meat = MeatAmount;
        UserPrefs.Save();
    }

    void LoadData()
    {
        FruitAmount = UserPrefs.fruits;
        MeatAmount = UserPrefs.Meat;
    }
    #endregion
}
