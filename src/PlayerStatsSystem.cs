/*
 * Tracks speed stamina, hunger and thirst for one animal, mirrors them into a HUD entry, and kills
 * the animal when hunger runs out. Awake spawns the HUD prefab. For non-enemy adults it also loads
 * the maxima from saved vitality and starts the thirst and hunger timers, while cubs get only the
 * HUD. Each FixedUpdate drains thirst and hunger by a small step whenever their level-based delay
 * has passed, checks warnings and death, then pushes the current values to the PlayerHealthSystem.
 * Low stamina doubles the thirst drain and low thirst doubles the hunger drain, so the three stats
 * are linked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsSystem : MonoBehaviour {

    public float CurrentSpeedStamina,MaxSpeedStamina;

    public float CurrentHunger,MaxHunger;

    public float CurrentThirst,MaxThirst;

    public bool isActivePlayer;

    public bool isCub;

    //Speed Hunger Thirst healthSystem
    public PlayerHealthSystem PlayerStatsHandler;

    public PlayerSelectionSystem pSsystem;

    /// <summary>
    /// HUD entry created for this animal. setActivePlayerAtTop reorders it among its siblings.
    /// </summary>
    private GameObject tempObj;

    private float ThirstStartTime,Thirstdelay,ThirstcurrentTime;

    //value need to discrease after the duration
    private float ThirstDescreaseby = 0.01f;

    private float HungerStartTime, Hungerdelay, HungercurrentTime;

    //value need to discrease after the duration
    private float HungerDescreaseby = 0.01f;

    //StartTime holds the time when the user starts thirst cycle, and delay how much time it takes to call the next funcion.
    //cuurentTime holds the time it takes befor being used in the other funcitons.

	// Use this for initialization
    public void Awake() {
        // Cubs get only a HUD entry. InstanciatePlayerHud does not assign PlayerStatsHandler for
        // them, and FixedUpdate skips all stat work while isCub is set.
        if (isCub) {
            InstanciatePlayerHud();
            return;
        }
        // Enemies get no HUD, saved values or timers. Adults need an object named "TopStats" in
        // the scene for the warning icons.
        if (!GetComponent<Controller>().IsEnemy) {
            InstanciatePlayerHud();
            if (!isCub) {
                getSavedValues();
                Start_Thirst();
                Start_Hunger();
                pSsystem = GameObject.Find("TopStats").GetComponent<PlayerSelectionSystem>();
           }
        }
   }

    /// <summary>
    /// Order within a tick: drain thirst, drain hunger, check warnings and death, then publish all
    /// three values to the HUD handler.
    /// </summary>
    private void FixedUpdate() {
        if (!isCub) {
            Update_descreaseThirst();
            Update_descreaseHunger();
            if (!GetComponent<Controller>().IsDeath) {
                CheckDeath();
            }
            // Passes the current values back through the setter so the HUD handler is refreshed
            // every physics tick.
            setCurrentStatusForStats(CurrentSpeedStamina, CurrentHunger, CurrentThirst);
        }
    }

    /// <summary>
    /// Only for the "Player"-tagged animal: while a stat is at or below 0.5, its HUD icon's
    /// Animator runs. Above that, the Animator is switched off and the icon is reset to full
    /// opacity.
    /// </summary>
    private void CheckDeath() {

        //scale the player's animal from top hud Hunger icon to animate. 
        if (CurrentHunger <= 0.5f && this.gameObject.tag == "Player") {
            pSsystem.Hunger.transform.parent.GetComponent<Animator>().enabled = true;
        }
        else if (this.gameObject.tag == "Player") {
            pSsystem.Hunger.transform.parent.GetComponent<Animator>().enabled = false;
            pSsystem.Hunger.transform.parent.GetComponent<CanvasGroup>().alpha = 1;
        }

        //scale the player's animal from top hud thirst icon to animate. 
        if (CurrentThirst <= 0.5f && this.gameObject.tag == "Player") {
            pSsystem.Thirst.transform.parent.GetComponent<Animator>().enabled = true;
        }
        else if (this.gameObject.tag == "Player") {
            pSsystem.Thirst.transform.parent.GetComponent<Animator>().enabled = false;
            pSsystem.Thirst.transform.parent.GetComponent<CanvasGroup>().alpha = 1;
        }
       
        //scale the player's animal from top hud speed icon to animate. 
        if (CurrentSpeedStamina <= 0.5f && this.gameObject.tag == "Player") {
            pSsystem.Speed.transform.parent.GetComponent<Animator>().enabled = true;
        }
        else if (this.gameObject.tag == "Player") {
            pSsystem.Speed.transform.parent.GetComponent<Animator>().enabled = false;
            pSsystem.Speed.transform.parent.GetComponent<CanvasGroup>().alpha = 1;
        }

        // Hunger at or below zero kills the animal. It sets IsDeath, which stops FixedUpdate from
        // calling this again, plays the death animation and sets health to 0.
        if (CurrentHunger <= 0) {
            var TempController = GetComponent<Controller>();
            TempController.IsDeath = true;
            TempController.PlayAnimation("Death");
            PlayerStatsHandler.setHealth(0, TempController.Health);

            //If this has the partner tag and hunger is 0 or less we stop its navigation and behaviour
            if (this.gameObject.tag == "PlayerPartner") {
                GetComponent<NavMeshAgent>().enabled = false;
                GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
                // Untagging means the partner is no longer counted as a partner, nor picked up by
                // the group controls.
                this.gameObject.tag = "Untagged";
            }
            //mark the player as dead and show the revive popup when no partner is left
            else if (GameObject.FindGameObjectsWithTag("PlayerPartner").Length < 1) {
                // After retagging, FindWithTag("Player") lookups, such as those in ControllerUi,
                // no longer find this object.
                this.gameObject.tag = "DeadPlayer";
                Instantiate(Resources.Load("UI/Revive"));
            }
        }
     }

    //Default stats
    public void getSavedValues() {
        // Each maximum is the starting vitality shifted by saved vitality minus 4. For example,
        // vitality 6 gives PlayerStart_Vitality + 2, and vitality 4 gives exactly
        // PlayerStart_Vitality.
        MaxSpeedStamina = Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4);
        MaxHunger = Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4);
        MaxThirst = Constants.PlayerStart_Vitality + (UserPrefs.vitality - 4);

        // When FirstTimeGameRun is false, all stats start full. Otherwise hunger and thirst start
        // at two thirds of their maximum, so a maximum of 9 gives 6.
        if (!UserPrefs.FirstTimeGameRun) {
            setCurrentStatusForStats(MaxSpeedStamina, MaxHunger, MaxThirst);
        } else {
            setCurrentStatusForStats(MaxSpeedStamina, (MaxHunger * 2) / 3, (MaxThirst * 2) / 3);
        }
    }

    /// <summary>
    /// Overwrites all three current values without clamping and forwards each one with its maximum
    /// to PlayerStatsHandler.
    /// </summary>
    public void setCurrentStatusForStats(float Speed_Value, float Hunger_Value, float Thirst_Value) {

        //set the current stats to the class value
        CurrentSpeedStamina = Speed_Value;
        CurrentHunger = Hunger_Value;
        CurrentThirst = Thirst_Value;

        //Assign the value to the player health script
        PlayerStatsHandler.setSpeed(CurrentSpeedStamina, MaxSpeedStamina);
        PlayerStatsHandler.setHunger(CurrentHunger, MaxHunger);
        PlayerStatsHandler.setThirst(CurrentThirst, MaxThirst);
    }

    #region Get the current status
    public float getCurrentStamina() {
        return CurrentSpeedStamina;
    }
    public float getCurrentThirst() {
        return CurrentThirst;
    }
    public float getCurrentHunger() {
        return CurrentHunger;
    }
    #endregion
    #region Speed Stamina
    public void DescreaseInSpeedStamina(float Value) {
        // Drains only while stamina and the amount are both positive, and snaps a value already at
        // or below zero to 0. A single drain can still go below zero: 0.3 minus 0.5 gives -0.2,
        // which the next call resets to 0.
        if (CurrentSpeedStamina > 0) {
            if (Value > 0) {
                CurrentSpeedStamina -= Value;
            }
            else {
                CurrentSpeedStamina = CurrentSpeedStamina;
            }
        } else if (CurrentSpeedStamina <= 0) {
            CurrentSpeedStamina = 0;
        }
    }
   
    /// <summary>
    /// Adds only while below the maximum, then clamps. For example, 9.8 + 0.5 with a maximum of 10
    /// ends at 10.
    /// </summary>
    public void IncreaseInSpeedStamina(float Value) {
        if (CurrentSpeedStamina < MaxSpeedStamina) {
            CurrentSpeedStamina += Value;
        }
        if (CurrentSpeedStamina >= MaxSpeedStamina) {
            CurrentSpeedStamina = MaxSpeedStamina;
        }
    }
    #endregion

    #region Hunger
    /// <summary>
    /// Subtracts whenever hunger is positive, with no lower clamp, so hunger can end slightly below
    /// zero. CheckDeath treats any value at or below 0 as death.
    /// </summary>
    public void DescreaseInHunger(float Value) {
        if (CurrentHunger > 0) {
            CurrentHunger -= Value;
        }
    }
    public void IncreaseInHunger(float Value) {
        if (CurrentHunger < MaxHunger) {
            CurrentHunger += Value;
            if (CurrentHunger >= MaxHunger) {
                CurrentHunger = MaxHunger;
            }
        }
    }
    #endregion

    #region Thirst
    /// <summary>
    /// Same rule as hunger: no lower clamp, and no further drain once the value is at or below
    /// zero.
    /// </summary>
    public void DescreaseInThirst(float Value){
        if (CurrentThirst > 0) {
            CurrentThirst -= Value;
        }
    }
    public void IncreaseInThirst(float Value) {
        if (CurrentThirst < MaxThirst) {
            CurrentThirst += Value;
            if (CurrentThirst >= MaxThirst) {
                CurrentThirst = MaxThirst;
            }
        }
   }
    #endregion

    #region Time Record
    public void Start_Thirst() {
        // The drain interval is indexed by the current level, so CurrentLevel must be a valid
        // index into ThirstDescreaseLevel.
        Thirstdelay = Constants.ThirstDescreaseLevel[UserPrefs.CurrentLevel];
        ThirstStartTime = Time.time;
    }
    public void Update_descreaseThirst() {
        ThirstcurrentTime = Time.time - ThirstStartTime;
        DescreaseInThirst(ThirstTimeRecord());
    }

    public float ThirstTimeRecord() {
        // Once the interval has passed, this restarts it and returns 0.01, or 0.02 if stamina is
        // below half its maximum. Otherwise it returns 0. For example, with a 5-second delay and
        // maximum stamina 10, stamina 4 drains thirst by 0.02 roughly every 5 seconds.
        if (ThirstcurrentTime > Thirstdelay) {
            ThirstcurrentTime = 0;
            //restart the time
            ThirstStartTime = Time.time;
            if (getCurrentStamina() < MaxSpeedStamina / 2) {
                return ThirstDescreaseby * 2;
            }
            else {
                return ThirstDescreaseby;
            }
        }
        else {
            return 0;
        }
    }

    public void Start_Hunger() {
        Hungerdelay = Constants.HungerDescreaseLevel[UserPrefs.CurrentLevel];
        HungerStartTime = Time.time;
    }
    public void Update_descreaseHunger() {
        HungercurrentTime = Time.time - HungerStartTime;
        DescreaseInHunger(HungerTimeRecord());
    }

    public float HungerTimeRecord() {
        if (HungercurrentTime > Hungerdelay) {
            HungercurrentTime = 0;
            //restart the time
            HungerStartTime = Time.time;
            // The hunger drain doubles when thirst, not stamina, is below half its maximum.
            if (getCurrentThirst() < MaxThirst / 2) {
                return HungerDescreaseby * 2;
            }
            else {
                return HungerDescreaseby;
            }
        }
        else {
            return 0;
        }
    }
    #endregion
   
    public void setActivePlayerAtTop() {
        // For the player, this moves the HUD entry's parent, then the entry itself, to sibling
        // index 0. It is skipped when that parent holds only one entry.
        if (this.gameObject.tag == "Player" && tempObj.transform.parent.childCount > 1) {
            tempObj.transform.parent.SetSiblingIndex(0);
            tempObj.transform.SetSiblingIndex(0);
        }
    }

    #region Instanciate Player Hud
    private void InstanciatePlayerHud() {
        // Does nothing unless "InGameHud" has a "PlayerStatsArea" child. Otherwise it places the
        // adult or cub prefab under that child at unit scale.
        if (GameObject.FindWithTag("InGameHud").transform.FindChild("PlayerStatsArea")) {
            tempObj = new GameObject();
            if (!isCub) {
                tempObj = (GameObject)Instantiate(Resources.Load("UIPrefabs/Player1"));
            }
            if (isCub) {
                tempObj = (GameObject)Instantiate(Resources.Load("UIPrefabs/Cub"));
            }
            tempObj.transform.SetParent(GameObject.FindWithTag("InGameHud").transform.FindChild("PlayerStatsArea").transform);
            tempObj.transform.localScale = new Vector3(1, 1, 1);
            if (!isCub) {
                // Only adults bind their PlayerHealthSystem and tell it which object it reports
                // on.
                PlayerStatsHandler = tempObj.GetComponent<PlayerHealthSystem>();
                PlayerStatsHandler.StatsOf = this.gameObject;
            }
        }
    }
    #endregion
}
