/*
 * Owns the four top stat bars and tracks which object is tagged Player; PlayerHealthSystem panels
 * push values into SetTopStats and call setActivePlayer after a switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionSystem : MonoBehaviour {

    [SerializeField]
    public Image Speed;
    [SerializeField]
    public Image Health;
    [SerializeField]
    public Image Hunger;
    [SerializeField]
    public Image Thirst;
    
    public GameObject ActivePlayerGameObject;

	void Start () {
        setActivePlayer();
        // CurrentLevel is zero-based, so level 0 shows "Lvl : 1"; this needs an object named Level
        // with a Text child.
        GameObject.Find("Level").GetComponentInChildren<Text>().text ="Lvl : "+(UserPrefs.CurrentLevel+1).ToString();
    }
    public void SetTopStats(float CurrentSpeed, float MaxSpeed, float CurrentHealth, float MaxHealth, float CurrentHunger, float MaxHunger, float CurrentThirst, float MaxThirst)
    {
        // The bars update only while a Player exists and its PlayerStatsSystem marks it active;
        // each fill is current over max, so 30 of 120 gives 0.25.
        if (GameObject.FindWithTag("Player") && GameObject.FindWithTag("Player").GetComponent<PlayerStatsSystem>().isActivePlayer)
        {
            Speed.fillAmount = CurrentSpeed / MaxSpeed;
            Health.fillAmount = CurrentHealth / MaxHealth;
            Hunger.fillAmount = CurrentHunger / MaxHunger;
            Thirst.fillAmount = CurrentThirst / MaxThirst;
        }
    }
    public void setActivePlayer()
    {
        ActivePlayerGameObject = GameObject.FindWithTag("Player");
    }
}
