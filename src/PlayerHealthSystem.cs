/*
 * Drives one stats panel for a character. It holds speed, health, hunger and thirst values pushed
 * in through the setters, regenerates health on a timer while the character lives, and counts down
 * a death timer while it is dead. Each LateUpdate forwards the values to the PlayerSelectionSystem
 * two parents up. The panel's button makes its character the Player, and other members rename,
 * recolour, save or remove it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthSystem : MonoBehaviour {
    public float CurrentSpeed;
    public float MaxSpeed;
    public float CurrentHealth;
    public float MaxHealth;
    public float CurrentHunger;
    public float MaxHunger;
    public float CurrentThirst;
    public float MaxThirst;
    public Text DeathTimerText;
    public Text LionName;
    Image Face;
    Color FaceColor;
    [SerializeField]
    public string Lion_Name=string.Empty;
    //Health Variables
    
    private float HealthIncreaseby=0.01f;

    [System.Serializable]
    public class InternalHealthSystem
    {
        public Image Speed;
        public Image Health;
        public Image Hunger;
        public Image Thirst;
    }
    public InternalHealthSystem TopStats;
    public InternalHealthSystem PlayerOwnStats;
    /// <summary>
    /// The character shown; when pride is set, Start replaces it with the Player-tagged object, and
    /// the label takes its name.
    /// </summary>
    public GameObject StatsOf;
    public bool pride;

    private float HealthStartTime;
    private float Healthdelay;
    private float HealthcurrentTime;

    private float deathTimmerStart;
    private bool deathTimerStarted;
    private float currentDeathTimerTime;
    Color finalColor;

    void Start() {
        if (pride)
        {
            StatsOf = GameObject.FindWithTag("Player");
        }

        LionName.text = StatsOf.name;
        SetSystem();
        Start_Helath();
    }

    void LateUpdate() {
        if (StatsOf.GetComponent<Controller>().IsDeath)
        {
            Start_DeathTimer();
            Update_DeathTimer();
        }
        else
        {
            DeathTimerText.text = string.Empty;
            Update_IncreaseHelath();
        }
        SetSystem();
    }
    void SetSystem()
    {
        // Only the non-pride panel for the Player feeds the top bars, so the top display follows
        // one character.
        if (StatsOf.tag == "Player" && !pride)
        {
            transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().SetTopStats(CurrentSpeed, MaxSpeed, CurrentHealth, MaxHealth, CurrentHunger, MaxHunger, CurrentThirst, MaxThirst);
        }

        // Below 1 health the top health bar is forced empty even if the ratio would show a sliver,
        // for the player, or for any member while no player is left alive.
        if (CurrentHealth < 1 && (StatsOf.tag == "Player" || !GameObject.FindWithTag("Player")))
        {
            transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().Health.fillAmount = 0;
        }
    }

    public void setSpeed(float _CurrentValue, float _MaxValue){
        CurrentSpeed = _CurrentValue;
        MaxSpeed = _MaxValue;
    }
    public void setHealth(float _CurrentValue,float _MaxValue){
        CurrentHealth = _CurrentValue;
        MaxHealth = _MaxValue;
    }
    public void setHunger(float _CurrentValue,float _MaxValue){
        CurrentHunger = _CurrentValue;
        MaxHunger = _MaxValue;
    }
    public void setThirst(float _CurrentValue, float _MaxValue) {
        CurrentThirst = _CurrentValue;
        MaxThirst = _MaxValue;
    }
    public void Start_Helath()
    {
        // The level's entry in Constants.IncresePlayerHealthBy is read as hundredths of a second
        // between health ticks, so an entry of 50 gives 0.5 s; CurrentLevel must be a valid index.
        Healthdelay = Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel] / 100f;
        HealthStartTime = Time.time;
    }
    public void Update_IncreaseHelath()
    {
        HealthcurrentTime = Time.time - HealthStartTime;
        IncreseInHealth(HealthTimeRecord());
    }
    /// <summary>
    /// Returns the 0.01 tick at most once per call and restarts the clock when it fires; with a 0.5
    /// s delay, one point of health takes roughly 100 ticks, about 50 s.
    /// </summary>
    public float HealthTimeRecord()
    {
        if (HealthcurrentTime > Healthdelay)
        {
            HealthcurrentTime = 0;
            HealthStartTime = Time.time;
            return HealthIncreaseby;
        }
        return 0;
    }
    public void IncreseInHealth(float Value)
    {
        // Health at or below zero is never raised, so regeneration does not bring a dead character
        // back; the result is capped at MaxHealth.
        if (CurrentHealth > 0)
        {
            CurrentHealth += Value;
            if (CurrentHealth >= MaxHealth)
            {
                CurrentHealth = MaxHealth;
            }
        }
    }


    public void Start_DeathTimer()
    {
        if (!deathTimerStarted)
        {
            deathTimmerStart = Time.time;
            deathTimerStarted = true;
        }
    }

    public void Update_DeathTimer()
    {
        if (deathTimerStarted)
        {
            currentDeathTimerTime = Time.time - deathTimmerStart;
           
            // Shows the whole seconds left from 15, so 10 at 5.7 s; from 13 s the text is blank,
            // and at 14 s the flag clears, so the next Start_DeathTimer call begins a new count if
            // the character is still dead.
            DeathTimerText.text = (15 - (int)currentDeathTimerTime).ToString();
            if ((15 - (int)currentDeathTimerTime) <= 2)
            {
                DeathTimerText.text = string.Empty;
            }
            if (currentDeathTimerTime >= 14)
            {
                deathTimerStarted = false;
            }
        }
    }
    public void OnButtonPress()
    {
        // The current Player is demoted before StatsOf is promoted; then every
        // PlayerPartner-tagged object is set to partner, and the selection panel re-reads which
        // object carries the Player tag.
        if (!StatsOf.GetComponent<Controller>().IsDeath)
        {
            if (GameObject.FindWithTag("Player"))
            {
                GameObject.FindWithTag("Player").GetComponent<Controller>().setPartnerOrPlayer(false);
            }
            StatsOf.GetComponent<Controller>().setPartnerOrPlayer(true);
            StatsOf.GetComponent<PlayerStatsSystem>().setActivePlayerAtTop();

            foreach (GameObject Obj in GameObject.FindGameObjectsWithTag("PlayerPartner"))
            {
                Obj.GetComponent<Controller>().setPartnerOrPlayer(false);
            }
            transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().setActivePlayer();
        }
    }
    public Color color
    {
        get
        {
            // Reading .material gives the renderer its own material instance, so the colour
            // affects only this character; it needs a child named dragon with a
            // SkinnedMeshRenderer.
            return StatsOf.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material.color;
        }
        set
        {
            finalColor = value;
            StatsOf.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material.color = finalColor;
        }
    }
    public void RemoveFromClan()
    {
        // The Player is never removed. The character stops its behaviour tree and stats, becomes
        // an enemy and is retagged PlayerPartnerUnJoined, the tag PlayerCollisionSystem offers
        // JoinClan for; then this panel is destroyed.
        if (StatsOf && StatsOf.gameObject.tag != "Player")
        {

            StatsOf.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
            StatsOf.GetComponent<Controller>().PlayAnimation("Idle"); 
            StatsOf.GetComponent<PlayerStatsSystem>().enabled = false;
            StatsOf.GetComponent<Controller>().IsEnemy = true;
            StatsOf.gameObject.tag = "PlayerPartnerUnJoined";
            Destroy(this.gameObject);
        }
    }

    public void SaveData()
    {
        StatsOf.GetComponent<Controller>().SaveData();
    }
    public void ChangeName(InputField field)
    {
        // The new name goes to the label, the GameObject and the Controller, so a later Start,
        // which copies StatsOf.name into the label, shows it.
        LionName.text = field.text;
        StatsOf.name = LionName.text;
        StatsOf.GetComponent<Controller>().Name = LionName.text;
    }
}
