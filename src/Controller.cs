/*
 * Drives one dragon unit of the player's group. While the unit is the active one, FixedUpdate
 * reads joystick and key input, moves the Rigidbody on the ground or in the air, tilts and turns
 * the model, drains or refills stamina and advances the eat and drink fill bars. UI buttons arrive
 * through UIButtonPress and start timed chains of Invoke calls, and their callbacks clear the busy
 * flags (eating, drinking, isPee, isMate, isAttacking, isResting) that FixedUpdate checks before
 * it lets the unit move. Units tagged PlayerPartner are run by a behavior tree instead, and the
 * leader pulls them along for take-off, landing, sleep and attack targets. setPartnerOrPlayer
 * swaps the two roles, and setOtherLeader hands control to a partner when the leader dies. Start
 * has to run first, because it caches the components and the level manager that the other methods
 * use; enemy units skip all of it.
 */
using UnityEngine;
using System.Collections;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
/// <summary>
/// CharactorAnimator, isFemale, PlayAnimation and the setHealth/getHealth/setSpeed/setDamageAmount
/// calls are not declared in this class, so they come from the Animal base chain.
/// </summary>
public class Controller : Animal
{
    public int speed;
    public int damge;
    /// <summary>
    /// Maximum health. Start copies it into the current health, PlayerHealth.setHealth receives it
    /// as the maximum for the bar, and both revive paths refill to it.
    /// </summary>
    public int Health;

    /// <summary>
    /// Set by gethit once health reaches zero and cleared by both revive paths. While it is set,
    /// FixedUpdate stops calling PlayerMovement.
    /// </summary>
    public bool IsDeath;
    /// <summary>
    /// When true, Start and SetData return at once and FixedUpdate does nothing. JoinClanAgain
    /// clears it before calling Start by hand.
    /// </summary>
    public bool IsEnemy;

    /// <summary>
    /// Descent speed factor used by PlayerMovement. Start sets it from Agility, and every attack
    /// overwrites it with StoreRunSpeed.
    /// </summary>
    public float RunSpeed;

    public GameObject SpeedEffect;
    public GameObject PeeEffect;
    public GameObject MateEffect;
    public GameObject FlyEffect;
    public UnityStandardAssets.Utility.SmoothFollow CameraSmoothFollow;

    public AudioClip RoarSound;

    /// <summary>
    /// WalkSpeed as captured in Start. Sprint, grab and stamina reset all restore WalkSpeed from
    /// this copy.
    /// </summary>
    private float StoreRunSpeed;
    /// <summary>
    /// Distance from this unit to the locked target, recomputed on every physics step while the
    /// electric attack homes in.
    /// </summary>
    private float ElectricObjDistance;

    public float JumpForce = 5f;
    public float WalkSpeed = 8f;
    /// <summary>
    /// Sprinting swaps WalkSpeed for this value until a second Sprint press or ResetStamina puts
    /// StoreRunSpeed back.
    /// </summary>
    public float SprintSpeed = 3f;

    public float stickToGroundHelperDistance = 1f;
    public float groundCheckDistance = 0.01f;

    public bool m_Jumping;
    public bool m_IsGrounded;
    public bool canRun = true;

    private float runtime;
    public bool isSleeping;
    public bool isWakeUp;
    public bool isPee;
    public bool isMate;
    public bool isResting;
    /// <summary>
    /// True from ElectricAttackOnSelectedTarget until disableNavMesh runs, which is 1 s after the
    /// strike.
    /// </summary>
    public bool isElectricAttack;
    public bool isGrabed;

    /// <summary>
    /// Target of the electric attack. ResetPounceAttack and ResetSpecialAttack both read it and
    /// then set it to null, so it must be set before either of them runs.
    /// </summary>
    public GameObject LockedObject;
    /// <summary>
    /// Lets FixedUpdate home in on LockedObject. It is cleared as soon as the strike distance is
    /// reached, so the strike fires only once.
    /// </summary>
    private bool measureDistance;


    /// <summary>
    /// Latches after the first forward move, so the tutorial event is logged once per instance.
    /// </summary>
    private bool FirstTimeMove;

    public bool eating;
    private bool drinking;
    /// <summary>
    /// Fill counter shared by eating and drinking. Each of them resets it to 0 and sets the cap to
    /// 2 when it starts.
    /// </summary>
    public float CurrentEatUnits;
    public float maxEatUnits;

    public bool isActive;
    public bool isAIActive;
    public bool activeElectricAttack;
    public bool activePowerAttack;

    /// <summary>
    /// Set while an attack plays. In FixedUpdate it returns before stamina, input and movement are
    /// handled, and ResetAttack or the special-attack resets clear it.
    /// </summary>
    private bool isAttacking;

    /// <summary>
    /// True on the ground. It decides between ground and air movement, the run dust and the
    /// stick-to-ground push, and Update uses it to toggle the instant-land button.
    /// </summary>
    public bool isLanding;
    /// <summary>
    /// Public climb flag that nothing here sets. While it is true on a landed unit,
    /// PlayAnimationWalk starts the take-off, and PlayerMovement climbs only if canfly is also
    /// true.
    /// </summary>
    public bool goUp;
    /// <summary>
    /// Makes PlayerMovement sink the unit while it is airborne. OnTriggerStay lands it only while
    /// this or instant_land is set.
    /// </summary>
    public bool goDown;
    /// <summary>
    /// Fast-descent request: PlayerMovement drops at 8.5 × RunSpeed until landing clears it.
    /// </summary>
    public bool instant_land;

    private Rigidbody PlayerRigidbody;
    private CapsuleCollider m_Capsule;

    /// <summary>
    /// Accumulated steering, clamped to [-1, 1] on each axis. TiltProcess turns it into roll (x)
    /// and pitch (y).
    /// </summary>
    private Vector2 hMove = Vector2.zero;
    /// <summary>
    /// Current roll and pitch in degrees. Each step it eases toward hMove scaled by the tilt
    /// forces.
    /// </summary>
    private Vector2 hTilt = Vector2.zero;
    private Vector3 PlayerPosition;
    private Vector3 m_GroundContactNormal;
    public float TurnTiltForce = 30;
    public float ForwardTiltForce = 20;
    private GameObject RunEffect;
    private GameObject FootEffect;

    /// <summary>
    /// Zoom flag. When true, smoothTransition widens the field of view toward 80; when false, it
    /// narrows it toward 70.
    /// </summary>
    private bool down;
    /// <summary>
    /// Stick input as last read: x is Horizontal (frozen while resting) and y is Vertical.
    /// </summary>
    private Vector2 _Move;

    /// <summary>
    /// True while sprint stamina is being drained. It is set by the Sprint button and cleared by
    /// ResetStamina or a second press.
    /// </summary>
    private bool staminaRecord;
    /// <summary>
    /// Seconds between stamina ticks, taken from the current level in Start.
    /// </summary>
    private float delay;
    private float currentTime;
    /// <summary>
    /// Clock start shared by the stamina timers and the eat/drink timers; each of them resets it
    /// when it ticks.
    /// </summary>
    private float startTime;
    private LevelManager levelManager;

    private PlayerHealthSystem PlayerHealth;
    private PlayerStatsSystem PlayerStats;
    private PlayerCollisionSystem _collisionSystem;

    /// <summary>
    /// Behavior tree that drives this unit while it is a partner. Self, MainPlayer and EnemyTarget
    /// are set on it by name.
    /// </summary>
    public BehaviorTree PartnerAI;
    public BehaviorTree EnemeyAI;
    /// <summary>
    /// DataKey, Data and Name hold the save record. Data is the raw '|'-separated line that SetData
    /// parses.
    /// </summary>
    public string DataKey;
    public string Data;
    public string Name;
    private string Gender;
    private Vector3 StartPosition;
    private string TintColor;
    private NavMeshAgent NavAgent;

    /// <summary>
    /// Effect objects that DragonFlyEffect shows for 2 s on take-off and landing.
    /// </summary>
    public GameObject[] Dragonbones;

    public GameObject AttackFireEffect;

    /// <summary>
    /// Must be true for PlayerMovement to climb. setPartnerOrPlayer(true) and setFly set it;
    /// landing and becoming a partner clear it.
    /// </summary>
    private bool canfly;
    private float offset;
    /// <summary>
    /// Distance to the target when the electric attack began. It picks the strike distance in
    /// FixedUpdate.
    /// </summary>
    private float StarDistance;
    /// <summary>
    /// Which of the ClawSplash1..3 overlays was shown last, so that DisableClaw hides the same one.
    /// </summary>
    private int ClawNumber;
    private float eatStartTime;
    /// <summary>
    /// Seconds since startTime, recomputed on each eat or drink step and compared in EatTimeChange.
    /// </summary>
    private float eatCurrentTime;

    /// <summary>
    /// Caches components, builds effects and applies stats. JoinClanAgain also calls it by hand to
    /// recruit a unit.
    /// </summary>
    public void Start()
    {
        // Enemy units keep none of the player set-up; all their fields stay unset.
        if(IsEnemy)
        {
            return;
        }
        else
        {
            instant_land = false;
            _collisionSystem = GetComponent<PlayerCollisionSystem>();
            PlayerStats = GetComponent<PlayerStatsSystem>();
            // Needs an object tagged LevelManager with PlyerSaveData on it. FindWithTag returns
            // null when none exists, and the chained call then throws.
            levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
            levelManager.GetComponent<PlyerSaveData>().SetPride();
            // The run dust is created once, parented so it follows the unit, and kept hidden until
            // ShowRunEffect turns it on.
            RunEffect = (GameObject)Object.Instantiate(Resources.Load("Effects/RunEffect"), transform.position, new Quaternion(180, 0, 0, 1));
            RunEffect.transform.SetParent(gameObject.transform);
            RunEffect.SetActive(false);

            // The foot particle child is optional; ShowRunEffect checks for it before touching it.
            if (gameObject.transform.FindChild("foot")) {
                FootEffect = gameObject.transform.FindChild("foot").gameObject;
            }

            CharactorAnimator = GetComponent<Animator>();
            // The first CapsuleCollider is the one setPartnerOrPlayer re-enables later.
            m_Capsule = GetComponents<CapsuleCollider>()[0];
            PlayerRigidbody = GetComponent<Rigidbody>();

            CameraSmoothFollow = Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>();

            setSpeed(speed);
            setHealth(Health);
            // Dexterity 4 gives exactly PlayerMakeDamage, and each point above 4 adds one. For
            // example, dexterity 6 gives PlayerMakeDamage + 2.
            setDamageAmount(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
            // Uses the same baseline of 4, with Agility: Agility 7 adds 3 to
            // Constants.PlayerRunSpeed.
            RunSpeed = Constants.PlayerRunSpeed + (UserPrefs.Agility - 4);

            PlayerPosition = transform.position;
            // Captured before any sprint or grab changes WalkSpeed, so later restores return to
            // the Inspector value.
            StoreRunSpeed = WalkSpeed;


            runtime = 2;

            // CurrentLevel indexes the array directly, so it must lie within
            // StaminaDescreaseLevel's bounds.
            delay = Constants.StaminaDescreaseLevel[UserPrefs.CurrentLevel];

            isSleeping = false;
            isMate = false;
            isPee = false;
            // The unit starts awake and airborne with goDown set, so PlayerMovement sinks it until
            // a Ground trigger lands it.
            isWakeUp = true;
            goDown = true;
            isLanding = false;

            PlayerRigidbody.useGravity = true;

            // Animator starts in the flight pose: Walk 0, Fly 1.
            CharactorAnimator.SetFloat("Walk", 0f);
            CharactorAnimator.SetFloat("Fly", 1);

            // Partners get their behavior-tree links. The active unit instead turns on its
            // NavMeshObstacle, which the electric attack turns off again.
            if (!isActive)
            {
                PartnerAI.SetVariableValue("Self", this.gameObject);
                PartnerAI.SetVariableValue("MainPlayer", GameObject.FindWithTag("Player"));
            }
            else
            {
                GetComponent<NavMeshObstacle>().enabled = true;
            }

            PlayerStats.setActivePlayerAtTop();
            // Deferred by 0.1 s. Until setHelathForAll runs PlayerHealth is null, so gethit or a
            // revive before then would throw.
            Invoke("setHelathForAll", 0.1f);
        }
    }

    //(string Data = 1|UnitName|F|(-68.3,0.3,308.5)|(1,0,0))
    public void SetData()
    {
        if(IsEnemy)
        {
            return;
        }

        // Needs at least five fields: key, name, gender, position text, hex color. Fewer throws on
        // indexing. For instance, mdata[3] "(-68.3,0.3,308.5)" becomes (-68.3, 0.3, 308.5) through
        // getVector3.
        string[] mdata = Data.Split('|');
        DataKey = mdata[0];
        Name = mdata[1];
        Gender = (mdata[2]);
        StartPosition = getVector3(mdata[3]);
        TintColor = mdata[4];

        gameObject.name = Name;
        // The two tests are separate. A value containing both letters ends female, and one
        // containing neither leaves isFemale as it was.
        if (Gender.Contains("M"))
        {
            isFemale = false;
        }
        if (Gender.Contains("F"))
        {
            isFemale = true;
        }

        gameObject.transform.position = StartPosition;

        Color outStringColor;
        // The tint is applied only when the text parses. Otherwise the material keeps its color.
        // SaveData writes the RGB hex form that this reads back.
        if (Color.TryParseHexString(TintColor, out outStringColor))
        {
            // Requires a child named dragon with a SkinnedMeshRenderer; setting .material gives
            // this unit its own material instance.
            gameObject.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material.color = outStringColor;
        }
    }

    /// <summary>
    /// Writes the same five fields SetData reads, in the same order, through
    /// PlyerSaveData.SaveUnit.
    /// </summary>
    public void SaveData()
    {

        // Random.Range with int arguments excludes the upper bound. A unit named UnitName
        // therefore gets a key from UnitName1 to UnitName14.
        if (DataKey == null)
        {
            DataKey = (this.gameObject.name + Random.Range(1, 15));
        }
        if (isFemale == true)
        {
            Gender = "F";
        }
        else
        {
            Gender = "M";
        }
        // The color is read from the first SkinnedMeshRenderer under the dragon child, in RGB hex
        // form.
        GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().SaveUnit(DataKey, Name, Gender, transform.position, gameObject.transform.FindChild("dragon").GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToHexStringRGB());
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="rString"></param>
    /// <returns></returns>
    public Vector3 getVector3(string rString)
    {
        // Expects text wrapped in one character on each side, such as "(-68.3,0.3,308.5)"; the
        // first and last characters are dropped before splitting on commas. The numbers are read
        // with the invariant culture, as Vector3.ToString writes them.
        string[] temp = rString.Substring(1, (rString.Length - 2)).Split(',');
        float x = float.Parse(temp[0], System.Globalization.CultureInfo.InvariantCulture);
        float y = float.Parse(temp[1], System.Globalization.CultureInfo.InvariantCulture);
        float z = float.Parse(temp[2], System.Globalization.CultureInfo.InvariantCulture);
        Vector3 rValue = new Vector3(x, y, z);
        return rValue;
    }

    //SETTING AI OF PLAYER
    public void StartCallWhenPlayerChange()
    {
        // Runs only for a unit whose behavior tree is on. It re-points Self and MainPlayer at the
        // current Player-tagged object and refreshes the cached components.
        if (PartnerAI.enabled)
        {
            PartnerAI.SetVariableValue("Self", this.gameObject);
            PartnerAI.SetVariableValue("MainPlayer", GameObject.FindWithTag("Player"));

            PlayerRigidbody = GetComponent<Rigidbody>();
            _collisionSystem = GetComponent<PlayerCollisionSystem>();
        }
    }

    /// <summary>
    /// Links this unit to the health bar handler from PlayerStats and pushes current and maximum
    /// health into it.
    /// </summary>
    private void setHelathForAll()
    {
        PlayerHealth = PlayerStats.PlayerStatsHandler;
        PlayerHealth.setHealth(getHealth(), Health);
    }

    /// <summary>
    /// Runs for every unit, including enemies. Only the Player-tagged one acts: it shows
    /// InstantLandBtn while airborne and hides it on the ground.
    /// </summary>
    private void Update()
    {
        if (gameObject.tag == "Player")
        {
            if (isLanding)
            {

                SingletonForScripts<UIReferenceManager>.Instance.HideButton("InstantLandBtn");
            }
            if (!isLanding) {
                SingletonForScripts<UIReferenceManager>.Instance.ShowButton("InstantLandBtn");
            }
        }
    }
    /// <summary>
    /// Physics-step driver for the active non-enemy unit. The electric-attack homing comes first;
    /// then landing, eating and drinking; then, if nothing busy blocks it, input and movement.
    /// </summary>
    private void FixedUpdate()
    {


        if (!IsEnemy)
        {
            if (isActive == true)
            {
                // Homing: each step the unit turns toward the target and covers deltaTime × 2 of
                // the remaining gap. At the default 0.02 s step that is 4% per step.
                if (isElectricAttack && measureDistance)
                {
                    
                    // For a parented target, the chase point is its world position, found by
                    // mapping its local position through the parent.
                    if (LockedObject.transform.parent != null)
                    {
                        // The chase point is the locked object's world position, its local
                        // position mapped through the parent.
                        ElectricObjDistance = Vector3.Distance(transform.position, LockedObject.transform.parent.transform.TransformPoint(LockedObject.transform.localPosition));
                        transform.LookAt(LockedObject.transform.parent.transform.TransformPoint(LockedObject.transform.localPosition));
                        transform.position = Vector3.Lerp(transform.position, LockedObject.transform.parent.transform.TransformPoint(LockedObject.transform.localPosition), Time.deltaTime * 2);
                    }
                    else
                    {
                        ElectricObjDistance = Vector3.Distance(transform.position, LockedObject.transform.position);
                        transform.LookAt(LockedObject.transform.position);
                        transform.position = Vector3.Lerp(transform.position, LockedObject.transform.position, Time.deltaTime * 2);
                    }

                    // Starts over 30 units strike within 12, starts of 30 or less within 9. For
                    // example, a start of 50 falls in the middle band and strikes once 12 units
                    // remain.
                    if (StarDistance > 80 && ElectricObjDistance < 12)
                    {
                        measureDistance = false;
                        ElectricJumpEffect();
                    }
                    if (StarDistance <= 80 && StarDistance > 30 && ElectricObjDistance < 12)
                    {
                        measureDistance = false;
                        ElectricJumpEffect();
                    }
                    // The else pairs only with this last test. Whenever it fails, which includes
                    // every step of a start above 30, the rest of FixedUpdate is skipped. Clearing
                    // measureDistance lets the normal update resume on the next step.
                    if (StarDistance <= 30 && ElectricObjDistance < 9)
                    {
                        measureDistance = false;
                        ElectricJumpEffect();
                    }
                    else
                    {
                        return;
                    }
                }

                // These run even while the unit is busy, so landing and the fill bars keep going
                // while movement is blocked.
                GroundCheck();
                EatingProgress();
                DrinkingProgress();

                
                // Movement runs only when the unit is awake and not sleeping, marking, mating,
                // drinking, eating or knocked into ragdoll.
                if (isWakeUp && isSleeping == false && isPee == false && isMate == false && drinking == false && eating == false && !_collisionSystem.ishitRagdoll)
                {
                    if (isAttacking)
                    {
                        return;
                    }

                    // Stamina drains only while sprint timing is on and the stick is pushed
                    // forward.
                    if (staminaRecord && _Move.y > 0)
                    {
                        DescreasePlayerStamina();
                    }

                    // Empty stamina forces sprint off and puts the walk speed back.
                    if (PlayerStats.getCurrentStamina() <= 0)
                    {
                        ResetStamina();
                    }

                    // GetKey is true on every step the key is held, so holding Space attacks each
                    // step that isAttacking is clear.
                    if (Input.GetKey(KeyCode.Space))
                    {
                        AttackButtonPress();
                    }


                    // While resting, Horizontal is ignored but Vertical is still read, so pushing
                    // forward ends the rest further down.
                    if (isResting == false)
                    {
                        _Move.x = CrossPlatformInputManager.GetAxis("Horizontal");
                    }
                    _Move.y = CrossPlatformInputManager.GetAxis("Vertical");


                    if (isActive && IsDeath == false && isResting == false)
                        PlayerMovement(_Move);



                    // Runs every step, so the field of view keeps easing toward whatever the down
                    // flag asks for.
                    smoothTransition();

                    // Any busy state cancels a pending GoToRestMode and schedules ResetResting in
                    // 0.1 s, unless one is already pending.
                    if (isPee || _collisionSystem.isSwim || isMate || IsDeath || eating || isAttacking || _collisionSystem.TargetObject != null)
                    {
                        CancelInvoke("GoToRestMode");
                        if (isResting == true && !IsInvoking("ResetResting"))
                        {
                            Invoke("ResetResting", 0.1f);
                        }
                    }



                    // Refills whenever sprint is off, or when sprint is on but the stick is
                    // centered.
                    if ((_collisionSystem.isSprint && _Move.y == 0) || !_collisionSystem.isSprint)
                    {
                        IncreasePlayerStamina();
                    }
                    if (_Move.y != 0)
                    {
                        CancelInvoke("GoToRestMode");
                        if (isResting == true && !IsInvoking("ResetResting"))
                        {
                            Invoke("ResetResting", 0.1f);
                        }
                    }



                }
            }
        }
        
    }

    /// <summary>
    /// Turns sprint off and lowers the zoom flag. Running out of stamina and the Grab button both
    /// use it.
    /// </summary>
    public void ResetStamina()
    {
        _collisionSystem.isSprint = false;
        staminaRecord = false;
        WalkSpeed = StoreRunSpeed;
        down = false;
        SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-up");
    }

    /// <summary>
    /// Changes the field of view by 20° per second. At 0.02 s steps that is 0.4° a step, so going
    /// from 70 to 80 takes about 0.5 s. The skyCam and GroundCam objects must exist; each is set
    /// one step ahead of the main camera.
    /// </summary>
    private void smoothTransition()
    {
        if (down == true)
        {
            if (Camera.main.fieldOfView <= 80)
            {
                Camera.main.fieldOfView += Time.deltaTime * 20;
                GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime * 20;
                GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView + Time.deltaTime * 20;
            }
        }
        else
        {
            if (Camera.main.fieldOfView > 70)
            {
                Camera.main.fieldOfView -= Time.deltaTime * 20;
                GameObject.Find("skyCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime * 20;
                GameObject.Find("GroundCam").GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView - Time.deltaTime * 20;
            }
        }
    }


    private void JumpForword()
    {
        Vector3 newPos = transform.position;
        newPos.z = newPos.z + 40;
        transform.position = Vector3.Lerp(transform.position, newPos, 3 * Time.deltaTime);
    }

    /// <summary>
    /// Moves RotationY 25° per second toward zero and is called only while moving forward. An
    /// offset of 10 needs about 0.4 s.
    /// </summary>
    private void ResetCameraRotationOnMove()
    {
        if (CameraSmoothFollow.RotationY > 0)
        {
            CameraSmoothFollow.RotationY -= 25 * Time.deltaTime;
        }
        else if (CameraSmoothFollow.RotationY < 0)
        {
            CameraSmoothFollow.RotationY += 25 * Time.deltaTime;
        }
        else if (CameraSmoothFollow.RotationY < 1 && CameraSmoothFollow.RotationY > -1)
        {
            CameraSmoothFollow.RotationY = 0;
        }
    }


    /// <summary>
    /// Enters rest only when the stick is centered and no attack is running. FlyEffect is optional.
    /// </summary>
    void GoToRestMode()
    {
        if (_Move.y == 0 && !isAttacking)
        {
            isResting = true;
            if (FlyEffect) {
                FlyEffect.SetActive(true);
            }
            PlayAnimation("Rest");
        }
    }

    /// <summary>
    /// Runs 0.5 s after gethit and hides the blood overlay.
    /// </summary>
    void ResetHit()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("BloodSplash");
    }

    /// <summary>
    /// Ends an attack, which lets FixedUpdate move the unit again.
    /// </summary>
    void ResetAttack()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Runs 2 s after the Sleep button. It puts every partner to sleep, starts the GameManager
    /// time-travel sequence and ends it 6 s later.
    /// </summary>
    void StartTimeTravel()
    {
        GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("PlayerPartner");


        for (int i = 0; i < allPlayers.Length; i++)
        {
            allPlayers[i].GetComponent<Controller>().SleepPlayerPartner(true);
        }

        SingletonForScripts<GameManager>.Instance.Start_TimeTravel();
        Invoke("EndTimeTravel", 6);
    }

    /// <summary>
    /// Grants sleep XP and plays the wake animation; ResetWakeup follows 1 s later, 9 s after the
    /// button press in total.
    /// </summary>
    void EndTimeTravel()
    {
        levelManager.IncreaseInXp(Constants.XpSleep);
        Invoke("ResetWakeup", 1f);
        PlayAnimation("Wakeup");
    }

    /// <summary>
    /// Clearing the sleep block by setting isWakeUp lets FixedUpdate move the unit again. It also
    /// restores the HUD and Sleep button and wakes every partner.
    /// </summary>
    void ResetWakeup()
    {
        isWakeUp = true;
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");

        GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("PlayerPartner");
        for (int i = 0; i < allPlayers.Length; i++)
        {
            allPlayers[i].GetComponent<Controller>().SleepPlayerPartner(false);
        }
    }

    void ResetEating()
    {
        eating = false;
    }

    /// <summary>
    /// Invoked only when the drink bar fills. If thirst is below half of its maximum, drinking
    /// earns 25 XP; otherwise it earns 2. For example, with a maximum of 100 and 40 current thirst
    /// it earns 25. Either way thirst rises by 9 and the Water quest task is checked.
    /// </summary>
    void ResetDrinking()
    {
        if (PlayerStats.CurrentThirst < PlayerStats.MaxThirst * 2 / 4)
        {
            levelManager.IncreaseInXp(25);
        }
        else
        {
            levelManager.IncreaseInXp(2);
        }
        PlayerStats.IncreaseInThirst(9);
        //Notify the quest
        SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Water");
        drinking = false;
    }

    /// <summary>
    /// Shows the pee effect 0.5 s into the animation.
    /// </summary>
    void Startpee()
    {
        PeeEffect.SetActive(true);
    }

    /// <summary>
    /// Roar reuses isPee as its busy flag. This clears it 3 s after the roar.
    /// </summary>
    void ResetRoar()
    {
        isPee = false;
    }

    /// <summary>
    /// Runs 3 s after Pee. It grants the mark-area XP, swaps the Pee button for Sleep and ends the
    /// busy state.
    /// </summary>
    void ResetPee()
    {
        levelManager.IncreaseInXp(Constants.XpMarkArea);
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");

        PeeEffect.SetActive(false);
        isPee = false;
    }

    /// <summary>
    /// Undoes what MateScene did to the partner: its AI, collider and physics come back, along with
    /// the HUD and the default camera. It reads MateObject at the moment it runs, and does nothing
    /// if MateEffect is unassigned.
    /// </summary>
    void ResetMate()
    {
        if (MateEffect)
        {
            isMate = false;
            _collisionSystem.MateObject.GetComponent<Controller>().PartnerAI.enabled = true;
            _collisionSystem.MateObject.GetComponent<CapsuleCollider>().enabled = true;
            _collisionSystem.MateObject.GetComponent<Rigidbody>().isKinematic = false;
            MateEffect.SetActive(false);

            SingletonForScripts<UIReferenceManager>.Instance.ShowHud();

            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0;
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 8;
        }
    }

    /// <summary>
    /// Leaves rest: clears isResting and hides FlyEffect if one is assigned.
    /// </summary>
    void ResetResting()
    {
        if (FlyEffect) {
            FlyEffect.SetActive(false);
        }
        isResting = false;
    }

    /// <summary>
    /// Guards Glide, so the animation plays at most once per 5 s window.
    /// </summary>
    private bool isGlide;
    /// <summary>
    /// Queued by PlayerMovement. Because every step with the stick forward and right queues another
    /// call, only the guard stops repeats.
    /// </summary>
    void Glide()
    {
        if (isGlide == false)
        {
            isGlide = true;
            PlayAnimation("Glide");
            Invoke("resetGlide", 5);
        }
    }

    /// <summary>
    /// Ends the glide window 5 s after Glide started it.
    /// </summary>
    void resetGlide()
    {
        isGlide = false;
    }

    /// <summary>
    /// Player Movement
    /// </summary>
    /// <param name="Direction"></param>
    private void PlayerMovement(Vector2 Direction)
    {
        // X1 and X2 are this step's changes to hMove.y and hMove.x. They start as a pull of one
        // deltaTime back toward zero. For example, hMove.y of 0.3 gives X1 = -deltaTime.
        float X1 = 0;
        float X2 = 0;


        if (hMove.y > 0)
        {
            X1 = -Time.deltaTime;
        }
        else if (hMove.y < 0)
        {
            X1 = Time.deltaTime;
        }
        if (hMove.x > 0)
        {
            X2 = -Time.deltaTime;
        }
        else if (hMove.x < 0)
        {
            X2 = Time.deltaTime;
        }

        // Holding forward and right while airborne queues Glide 5 s later.
        if (Direction.y > 0 && isLanding == false)
        {
            if (Direction.x > 0 && isGlide == false)
            {
                Invoke("Glide", 5);
            }
        }


        PlayerPosition = transform.position;
        PlayerPosition.y = PlayerPosition.y - 10;


        // Runs before the movement branches, so the dust and foot effects follow this step's raw
        // forward input.
        ShowRunEffect(Direction.y);


        // Forward input picks the water, fly or run sound and switches off touch camera drag; any
        // other input restores the drag and plays the stop sound.
        if (Direction.y > 0)
        {
            if (_collisionSystem.isSwim)
            {
                SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");
            }
            else if (isLanding == false)
            {
                SingletonForScripts<SoundManager>.Instance.playAnimalSound("Fly");
            }
            else
            {
                SingletonForScripts<SoundManager>.Instance.playAnimalSound("Run");
            }

            Camera.main.GetComponent<TouchCamera>().enabled = false;
            ResetCameraRotationOnMove();
            
            if (!FirstTimeMove) {
                FirstTimeMove = true;
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("Tutorial:JoystickMove");
            }
        }
        else {
            Camera.main.GetComponent<TouchCamera>().enabled = true;
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Stop");
        }

     


        // Ground move along forward, with WalkSpeed 8. Input of 0.3 gives 2.4 units/s. Full input
        // gives 10.4, or 5 when sneaking or swimming. Full back while sneaking gives 4 backward.
        // Any other case, including idle, moves |y|/6 backward, so -0.6 gives 0.8.
        if (Direction.y > 0 && Direction.y < .5f)
        {

            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y));
        }
        else if (Direction.y >= .5f && !_collisionSystem.isSneak && !_collisionSystem.isSwim)
        {
            // Fast forward also pushes hMove.y toward -1, which pitches the model through
            // TiltProcess.
            X1 -= Time.deltaTime;
        
            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y*1.3f));
        }
        else if (Direction.y >= .5f && _collisionSystem.isSneak || Direction.y >= .5f && _collisionSystem.isSwim)
        {
            X1 -= Time.deltaTime;
        
            PlayerRigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y/1.6f));
        }
        else if (Direction.y < 0 && _collisionSystem.isSneak)
        {
            X1 = -Time.deltaTime*2;
          
            PlayerRigidbody.MovePosition(transform.position + -transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y/2));
        }
        else
        {
            PlayerRigidbody.MovePosition(transform.position + -transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y/6));
           
        }

        // Climbing needs both goUp and canfly. With WalkSpeed 8, full forward adds 10.4 units/s
        // forward plus 10.4 up; a centered stick rises straight up at 12.
        if (goUp && canfly)
        {
            if (Direction.y >= .5f)
            {
                Vector3 mov = transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y * 1.3f)
                    + transform.up * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y * 1.3f);
                PlayerRigidbody.MovePosition(transform.position + mov);
            }
            else if (Direction.y < 0)
            {
                Vector3 mov = -transform.forward * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y*1.3f)
                    + transform.up * Time.deltaTime * WalkSpeed * Mathf.Abs(Direction.y*1.3f);
                PlayerRigidbody.MovePosition(transform.position + mov);
            }
            else
            {
                PlayerRigidbody.MovePosition(transform.position + transform.up * Time.deltaTime * WalkSpeed * 1.5f);
            }

        }


        // Airborne sinking at 1.5 × RunSpeed. With RunSpeed 10 that is 15 units/s, and instant
        // landing below uses 85.
        if (goDown && !isLanding)
        {
            
            PlayerRigidbody.MovePosition(transform.position + -transform.up * Time.deltaTime * RunSpeed * 1.5f);
        }

        //Insatnt Down
        if (instant_land && !isLanding)
        {
            
            PlayerRigidbody.MovePosition(transform.position + -transform.up * Time.deltaTime * RunSpeed * 8.5f);
        }


        // A strong sideways push while flying forward overrides X2 with twice deltaTime, so the
        // bank builds faster than the pull back toward zero.
        if (Direction.x > .5f && Direction.y > .0f && isLanding == false)
        {
            X2 = Time.deltaTime * 2;
        }
        if (Direction.x < -.5f && Direction.y > .0f && isLanding == false)
        {
            X2 = -Time.deltaTime * 2;
        }


        // Clamping keeps hMove within [-1, 1]. Roll is therefore bounded by TurnTiltForce and
        // pitch by ForwardTiltForce.
        hMove.x += X2;
        hMove.x = Mathf.Clamp(hMove.x, -1, 1);
        hMove.y += X1;
        hMove.y = Mathf.Clamp(hMove.y, -1, 1);



        PlayerRotation();




        // Besides the blend values, this call starts the take-off when goUp is set on the ground,
        // and keeps the flight pose while descending.
        PlayAnimationWalk(Direction.y);



        // On the ground this adds a second downward push in the same step, on top of the one
        // GroundCheck already made.
        if (isLanding == true)
        {
            StickToGroundHelper();
        }

        TiltProcess();
    }

    /// <summary>
    /// hTilt eases toward hMove × force at a rate of deltaTime. The whole local rotation is rebuilt
    /// from it while yaw is kept, so any other pitch or roll is overwritten every step.
    /// </summary>
    private void TiltProcess()
    {
        hTilt.x = Mathf.Lerp(hTilt.x, hMove.x * TurnTiltForce, Time.deltaTime);
        hTilt.y = Mathf.Lerp(hTilt.y, hMove.y * ForwardTiltForce, Time.deltaTime);

        transform.localRotation = Quaternion.Euler(hTilt.y, PlayerRigidbody.transform.localEulerAngles.y, -hTilt.x);
    }
    
    /// <summary>
    /// Foot particles are turned to the current heading by setting their start rotation to the yaw
    /// in radians. Run dust shows only on the ground, when not grabbing and with forward input
    /// above 0.5.
    /// </summary>
    private void ShowRunEffect(float value)
    {
        if (RunEffect == null)
            return;
        if (FootEffect) {
            offset = transform.eulerAngles.y - FootEffect.GetComponent<ParticleSystem>().startRotation*Mathf.Rad2Deg;
                
            if (value > 0) {
                FootEffect.SetActive(true);
                FootEffect.GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
                FootEffect.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
            } else {
                FootEffect.SetActive(false);
            }
        }

        if (value > 0.5f && !isGrabed && isLanding)
        {

            RunEffect.SetActive(true);
        }
        else
        {
            RunEffect.SetActive(false);
        }
    }


    private void PlayerJump()
    {
        PlayerRigidbody.drag = 0f;
        PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, 0f, PlayerRigidbody.velocity.z);
        PlayerRigidbody.AddForce(new Vector3(0f, JumpForce, 0f), ForceMode.Impulse);
    }

    /// <summary>
    /// If anything lies within 5 units below the pivot, the vertical velocity is forced to -30 to
    /// hold the unit on the ground.
    /// </summary>
    private void StickToGroundHelper()
    {
        RaycastHit hitInfo;
        if (Physics.Linecast(transform.position, new Vector3(transform.position.x, transform.position.y - 5, transform.position.z), out hitInfo))
        {
            PlayerRigidbody.velocity = new Vector3(PlayerRigidbody.velocity.x, -30, PlayerRigidbody.velocity.z);
        }
    }

    /// <summary>
    /// Called from FixedUpdate before the busy checks, so a landed unit is held down even while
    /// eating or resting.
    /// </summary>
    private void GroundCheck()
    {
        if(isLanding)
        {
            StickToGroundHelper();
        }
    }

    /// <summary>
    /// Turns the yaw by 30° per second at full Horizontal input, read straight from the input
    /// manager. A full circle takes 12 s.
    /// </summary>
    private void PlayerRotation()
    {
        transform.eulerAngles = new Vector3( transform.rotation.eulerAngles.x, 
            transform.rotation.eulerAngles.y + 30 * Time.deltaTime * CrossPlatformInputManager.GetAxis("Horizontal"),
            transform.rotation.eulerAngles.z);
    }

    /// <summary>
    /// SPECIAL ANIMATION CONTROL FOR WALKING AND FLYING
    /// </summary>
    /// <param name="value"></param>
    public void PlayAnimationWalk(float value)
    {
        // Without sprint, Walk is capped at 0.5, so only sprinting reaches the higher part of the
        // walk blend.
        if (_collisionSystem.isSprint)
        {
            CharactorAnimator.SetFloat("Walk", value);
        } 
        else if (!_collisionSystem.isSprint)
        {
            if (value > .5f)
            {
                CharactorAnimator.SetFloat("Walk", 0.5f);
            }
            else
            {
                CharactorAnimator.SetFloat("Walk", value);
            }
        }

        // Sneaking maps the Fly blend to -0.5, 0 or 0.5 following the sign of the input, and skips
        // the take-off and descent handling.
        if (_collisionSystem.isSneak)
        {
            if (value > 0)
            {
                CharactorAnimator.SetFloat("Fly", 0.5f);
            }
            else if (value < 0)
            {
                CharactorAnimator.SetFloat("Fly", -0.5f);
            }
            else if (value == 0)
            {
                CharactorAnimator.SetFloat("Fly", 0);
            }


        }
        else
        {
            if (goUp)
            {

                // Take-off from the ground: gravity off, FlyBegin trigger, and every partner asked
                // through SupportFly to take off with gravity off as well.
                if (isLanding)
                {
                    DragonFlyEffect();
                    isLanding = false;
                    PlayerRigidbody.useGravity = false;
                    

                    CharactorAnimator.SetTrigger("FlyBegin");

                    if (GameObject.FindWithTag("PlayerPartner"))
                    {

                        GameObject[] Players = GameObject.FindGameObjectsWithTag("PlayerPartner");

                        for (int i = 0; i < Players.Length; i++)
                        {
                            Players[i].GetComponent<Controller>().SupportFly(true);
                            Players[i].GetComponent<Rigidbody>().useGravity = false;
                        }



                    }

                }

            }
            else
            {
                // While descending in the air, the flight pose is set again each step and every
                // partner gets SupportFly(false). SupportFly acts only on true.
                if (goDown && !isLanding)
                {
                    if (!isLanding)
                    {
                        CharactorAnimator.SetFloat("Walk",0);
                        CharactorAnimator.SetFloat("Fly",1);
                        if (GameObject.FindWithTag("PlayerPartner"))
                        {

                            GameObject[] Players = GameObject.FindGameObjectsWithTag("PlayerPartner");

                            for (int i = 0; i < Players.Length; i++)
                            {
                                Players[i].GetComponent<Controller>().SupportFly(false);
                            }



                        }
                    }


                }
            }
        }

        // The water splash shows only while moving forward where canDrink is set.
        PlayWaterEffect(value);
    }

    /// <summary>
    /// Unity calls this on each physics step for each overlapping trigger. A dead unit restarts
    /// Death on each of those calls.
    /// </summary>
    void OnTriggerStay(Collider other)
    {


        if (IsDeath)
        {
            PlayAnimation("Death");
        }

        // Landing happens only while descending or fast-landing against a collider tagged Ground.
        if (goDown || instant_land)
        {
          
            
             if (other.CompareTag("Ground"))
            {
                SetLandingVariables();
            }
            
        }
    }

    /// <summary>
    /// Runs once per touchdown because of the isLanding guard. It forces every partner into the
    /// landed state too and clears canfly, so climbing again needs setFly or
    /// setPartnerOrPlayer(true). setLand zeroes the blends 1 s later.
    /// </summary>
    private void SetLandingVariables()
    {
        if (!isLanding)
        {
            DragonFlyEffect();
            instant_land = false;
            isLanding = true;
            canfly = false;
            CharactorAnimator.SetTrigger("Land");
            Object.Instantiate(Resources.Load("Effects/LandingEffect"), transform.position, Quaternion.identity);

            GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerPartner");

            for (int i = 0; i < players.Length; i++)
            {
                players[i].GetComponent<Controller>().PlayAnimation("Land");
                players[i].GetComponent<Controller>().CharactorAnimator.SetFloat("Fly", 0f);
                players[i].GetComponent<Controller>().isLanding = true;
                players[i].GetComponent<Controller>().goDown = true;
                players[i].GetComponent<Controller>().canfly = false;
            }
            Invoke("setLand", 1f);
        }
    }
    /// <summary>
    /// Does nothing unless a WaterEffect child exists.
    /// </summary>
    private void PlayWaterEffect(float value)
    {
        if (!gameObject.transform.FindChild("WaterEffect"))
            return;

        if (value >0 && _collisionSystem.canDrink)
        {
            gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.FindChild("WaterEffect").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blood is parented to TargetObject. Damage reaches the target's Charactor only while
    /// isAttacking is set and the target is alive. ResetAttack follows 0.1 s later.
    /// </summary>
    public void Attack(float damageAmount)
    {

        if(SingletonForScripts<QualitySetting>.Instance.Blood == true)
        {
            // Needs a BloodPoint child on this unit.
            GameObject Blood = (GameObject)Instantiate(Resources.Load("Effects/Blood"), transform.FindChild("BloodPoint").position, Quaternion.identity);
            Blood.transform.SetParent(_collisionSystem.TargetObject.transform);
        }

        if (_collisionSystem.TargetObject)
        {
            
            if (isAttacking && !_collisionSystem.TargetObject.GetComponent<Charactor>().IsDeath)
            {
                _collisionSystem.TargetObject.GetComponent<Charactor>().gethit(damageAmount);
             
            }
            
            Invoke("ResetAttack", 0.1f);
        }
    }

    /// <summary>
    /// Ends any rest, lowers health, refreshes the bar and hides the splash after 0.5 s. For
    /// example, 30 health hit for 40 drops to -10 and dies.
    /// </summary>
    public void gethit(float amount)
    {
        if (SingletonForScripts<QualitySetting>.Instance.Blood == true)
        {
            GameObject Blood = (GameObject)Instantiate(Resources.Load("Effects/Blood"), transform.position, Quaternion.identity);
            Blood.transform.SetParent(gameObject.transform);

            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("BloodSplash");
        }

        ResetResting();
        setHealth((getHealth() - amount));
        PlayerHealth.setHealth(getHealth(), Health);
        Invoke("ResetHit", 0.5f);

        // On death the tag changes to DeadPlayer, so lookups of the Player tag stop finding this
        // unit before setOtherLeader hands over control.
        if (getHealth() <= 0)
        {
            IsDeath = true;
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Roar");
            // Airborne deaths turn gravity on and play Fall; landed ones play Death.
            if (isLanding == false)
            {
                PlayerRigidbody.useGravity = true;
                PlayAnimation("Fall");
            }
            else
            {
                PlayAnimation("Death");
            }
            gameObject.tag = "DeadPlayer";
            setOtherLeader();
        }
    }


    /// <summary>
    /// FOR STAMINA
    /// </summary>
    public void DescreasePlayerStamina()
    {
        // currentTime is the time since the last tick. TimeChange returns 0.1 once it passes delay
        // and restarts the clock. With delay 0.5, stamina loses 0.1 roughly every half second.
        currentTime = UnityEngine.Time.time - startTime;
        if (PlayerStats.getCurrentStamina() > 0)
        {
            PlayerStats.DescreaseInSpeedStamina(TimeChange(delay));
        }
    }

    /// <summary>
    /// Same clock as the drain, but each tick adds 0.2. It runs on every step that sprint is off,
    /// so refill is twice the drain rate.
    /// </summary>
    public void IncreasePlayerStamina()
    {
        currentTime = UnityEngine.Time.time - startTime;
        PlayerStats.IncreaseInSpeedStamina(TimeChangeIncrease(delay));
    }

    /// <summary>
    /// Returns 0 until the delay has passed, then 0.1 once, and resets both clock fields.
    /// </summary>
    public float TimeChange(float _delay)
    {
        if (currentTime > _delay)
        {
            currentTime = 0;
            startTime = Time.time;
            return .1F;
        }

        return 0;
    }

    /// <summary>
    /// Same as TimeChange but yields 0.2 per tick.
    /// </summary>
    public float TimeChangeIncrease(float _delay)
    {
        if (currentTime > _delay)
        {
            currentTime = 0;
            startTime = Time.time;
            return .2F;
        }

        return 0;
    }

    /// <summary>
    /// UIButtonPress passes the current isSneak, so each press flips it.
    /// </summary>
    private void SneakToggal(bool currentSneak)
    {
        _collisionSystem.isSneak = !currentSneak;
    }

    private void SleepToggal()
    {
        isSleeping = !isSleeping;
    }

    public void resetPowerAttack()
    {
    }

    /// <summary>
    /// Moves the follow distance one unit per wait and pins height at 6. Going from 30 to 5 takes
    /// 25 steps. WaitForSeconds counts scaled time, so at timeScale 0.01 each step slows a
    /// hundredfold.
    /// </summary>
    IEnumerator CameraMoveFromOnePointToOther(float start, float end)
    {
        if (start < end)
        {
            while (start < end)
            {
                start = start + 1f;
                Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = start;
                Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 6;
                yield return new WaitForSeconds(0.01f);
            }

        }
        else if (start > end)
        {
            while (start > end)
            {
                start = start - 1f;
                Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = start;
                Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 6;
                yield return new WaitForSeconds(0.01f);
            }

        }
    }

    /// <summary>
    /// Zooms back out from 3 to 30, switches off tap power attack and resets its button sprite.
    /// </summary>
    public void PowerAttackEnd()
    {

        StartCoroutine(CameraMoveFromOnePointToOther(3, 30));

        GetComponent<TapControl>().CanPowerAttack = false;
        
        activePowerAttack = false;
        SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("PowerAttack", "pounce-attack-up");
    }

    /// <summary>
    /// Each block tests with Contains and all blocks are checked, so a source naming two actions
    /// runs both, in the order below.
    /// </summary>
    public void UIButtonPress(string source)
    {
        if (source.Contains("Sneak"))
        {
            SneakToggal(_collisionSystem.isSneak);
        }

        // The animation starts now; PounceAttack looks for a target 0.5 s later.
        if (source.Contains("JumpAttack"))
        {
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
            Invoke("PounceAttack", 0.5f);
            PlayAnimation("JumpAttack");
        }
        if (source.Contains("PowerAttack"))
        {

            // Each press toggles power-attack mode.
            if(!activePowerAttack)
            {
                activePowerAttack = true;
            }
            else
            {
                activePowerAttack = false;
            }

            // Turning it on needs a TapControl and zooms in from 30 to 5; turning it off zooms out
            // from 5 to 30.
            if (activePowerAttack)
            {
                if (GetComponent<TapControl>())
                {
                    SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("PowerAttack", "pounce-attack-p");

                    StartCoroutine(CameraMoveFromOnePointToOther(30, 5));
                    GetComponent<TapControl>().CanPowerAttack = true;
                }
            }
            else if(!activePowerAttack)
            {
                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("PowerAttack", "pounce-attack-up");
                StartCoroutine(CameraMoveFromOnePointToOther(5, 30));

                GetComponent<TapControl>().CanPowerAttack = false;
            }
     
        }

        if (source.Contains("ElectricAttack"))
        {

            if (!activeElectricAttack)
            {
                activeElectricAttack = true;
            }
            else
            {
                activeElectricAttack = false;
            }

            // Marks Enemy-tagged colliders within 100 units on the InGameHud, stopping at 10
            // colliders. An enemy with several colliders gets several marks.
            if (activeElectricAttack)
            {
                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-p");
                GameObject hud = GameObject.FindWithTag("InGameHud");
                Collider[] cols = Physics.OverlapSphere(transform.position, 100);

                int countIn = 0;
                foreach (Collider c in cols)
                {
                    if (c.gameObject.tag == "Enemy" && countIn < 10)
                    {
                        countIn++;
                        GameObject mark = (GameObject)Object.Instantiate(Resources.Load("UIPrefabs/ElectricTarget"));
                        mark.transform.SetParent(hud.transform);
                        mark.transform.localScale = new Vector3(1, 1, 1);
                        mark.GetComponent<ElectricAttakMarkTarget>().Target = c.transform;
                    }
                    continue;
                }
            }
            else
            {
                // Turning the mode off clears every Target-tagged object and resets the button.
                HideTargetButton();
            }
        }

        if (source.Contains("Pee"))
        {
            // Near a den, marking also claims it, saves it and reveals Storage.
            if (_collisionSystem.DenObject)
            {
                _collisionSystem.DenObject.GetComponent<DenScript>().OwnDen = true;
                _collisionSystem.DenObject.GetComponent<DenScript>().saveRecord();
                SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Storage");
                _collisionSystem.DenObject.GetComponent<DenScript>().DisplayStats();
            }




            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Pee");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");


            PlayAnimation("Pee");
            Invoke("Startpee", .5f);
            // isPee blocks movement in FixedUpdate; the effect starts at 0.5 s, and ResetPee ends
            // the busy state at 3 s.
            isPee = true;
            Invoke("ResetPee", 3.0f);
        }

        if (source.Contains("JoinClan") && _collisionSystem.ClanObject)
        {
            SingletonForScripts<SoundManager>.Instance.playGameEffectSound("JoinClan");
            // A former partner (tag PlayerPartnerUnJoined) goes through JoinClanAgain; any other
            // clan object gets Charactor.JoinClan.
            if (_collisionSystem.ClanObject.tag == "PlayerPartnerUnJoined")
            {
                JoinClanAgain();
                
            }

            else
            {
                _collisionSystem.ClanObject.GetComponent<Charactor>().JoinClan();
                SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
            }
        }

        if (source.Contains("Roar"))
        {
            GetComponent<AudioSource>().clip = RoarSound;
            GetComponent<AudioSource>().Play();
            PlayAnimation("Roar");
            isPee = true;
            Invoke("ResetRoar", 3.0f);
        }

        // The first press picks up TargetEatObject. WalkSpeed is set to 2 after ResetStamina, so
        // an active sprint cannot override it, and Sprint and Eat are hidden. The second press
        // drops the object and restores speed. TargetEatObject must be set on both presses.
        if (source.Contains("Grab"))
        {
            if (!isGrabed)
            {
                SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sprint");
                SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
                ResetStamina();

                WalkSpeed = 2;
                PlayAnimation("Eat");
                _collisionSystem.TargetEatObject.GetComponent<GrabObject>().JoinObject();
                isGrabed = true;
            }
            else if (isGrabed == true)
            {
                _collisionSystem.TargetEatObject.GetComponent<GrabObject>().UnJoinObject();
                
                isGrabed = false;
                SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sprint");
                SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
                WalkSpeed = StoreRunSpeed;
            }
            
        }

        // The bool cast uses Unity's object test, so a destroyed or missing mate is skipped.
        // ResetMate is scheduled even when MateScene finds no MatePosition.
        if (source.Contains("Mate") && (bool)_collisionSystem.MateObject)
        {
            MateScene();
            Invoke("ResetMate", 3.0f);
           
        }

        if (source.Contains("Sleep"))
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();
            PlayAnimation("Sleep");
            // Clearing isWakeUp blocks movement until ResetWakeup runs 9 s later, after 2 s to
            // StartTimeTravel, 6 to EndTimeTravel and 1 more.
            isWakeUp = false;

            Invoke("StartTimeTravel", 2f);
        }

        if (source.Contains("Sprint"))
        {
            // Both tests see isSprint as it was before the flip at the end. Turning sprint on
            // starts the drain clock only if it is not already running, and turning it off stops
            // the drain and restarts the clock.
            if (!_collisionSystem.isSprint && PlayerStats.getCurrentStamina() > 0)
            {
                if (!staminaRecord)
                {
                    startTime = Time.time;
                    staminaRecord = true;
                }
                down = true;
                WalkSpeed = SprintSpeed;
                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-p");
            }
            if (_collisionSystem.isSprint)
            {
                staminaRecord = false;
                startTime = Time.time;
                WalkSpeed = StoreRunSpeed;
                down = false;
                SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("Sprint", "sprint-up");
            }

            _collisionSystem.isSprint = !_collisionSystem.isSprint;
        }


    }


    /// <summary>
    /// Destroys every object tagged Target and resets the electric button and flag.
    /// </summary>
    private void HideTargetButton()
    {
        //Destroy All Previos buttons
        if (GameObject.FindGameObjectsWithTag("Target").Length > 0)
        {
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Target"))
            {
                Destroy(obj.gameObject);
            }
        }
        SingletonForScripts<UIReferenceManager>.Instance.ChnageSpriteTo("ElectricAttack", "electric-attack-up");
        activeElectricAttack = false;
    }

    /// <summary>
    /// Uses up one charge and saves it. When none are left, GameManager updates the special
    /// buttons. The target's AI, Charactor and NavMeshAgent are switched off and it is marked dead,
    /// so it stays still while this unit homes in.
    /// </summary>
    public void ElectricAttackOnSelectedTarget(Transform target)
    {

        GetComponent<NavMeshObstacle>().enabled = false;
        if (UserPrefs.ElectricAttack > 0)
        {

            UserPrefs.ElectricAttack--;
            UserPrefs.Save();
            Debug.Log(UserPrefs.ElectricAttack);
        }

        if (UserPrefs.ElectricAttack == 0)
        {

            UserPrefs.Save();
            SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
        }


        DragonFlyEffect();
        
        LockedObject = target.gameObject;
        Vector3 DistancePosition;
        // The start distance is measured to the target's world position, parented or not.
        // FixedUpdate uses it to choose the strike distance.
        if (LockedObject.transform.parent != null)
        {
            DistancePosition = target.parent.transform.TransformPoint(target.localPosition);
        }
        else
        {
            DistancePosition = target.position;
        }
        
        StarDistance = Vector3.Distance(transform.position, DistancePosition);
        Time.timeScale = 1.0f;
        SingletonForScripts<UIReferenceManager>.Instance.HideSpecificHud("Controlls");
        isElectricAttack = true;
        measureDistance = true;

        if(LockedObject.GetComponent<Controller>())
        {
            LockedObject.GetComponent<Controller>().EnemeyAI.enabled = false;
        }
        else
        {
            LockedObject.GetComponent<BehaviorTree>().enabled = false;
        }

        
        LockedObject.GetComponent<Charactor>().IsDeath = true;
        LockedObject.GetComponent<Charactor>().enabled = false;

        if(LockedObject.GetComponent<NavMeshAgent>())
        {
            LockedObject.GetComponent<NavMeshAgent>().enabled = false;
        }


        // A landed unit takes off first, so the homing runs in flight.
        if(isLanding)
        {
            PlayAnimation("FlyBegin");
            LandToFly();
            CharactorAnimator.SetFloat("Fly", 1f);
        }

        

        // Raises the zoom flag and applies one step of it at once, then clears the target marks.
        down = true;
        smoothTransition();
        HideTargetButton();
    }

    /// <summary>
    /// Runs 0.5 s after the JumpAttack button. Damage multiplies the dexterity bonus by 4:
    /// dexterity 6 adds 8, where a normal attack adds 2.
    /// </summary>
    private void PounceAttack()
    {
        CreateSphareColliderOnAttack();
        if (_collisionSystem.TargetObject)
        {
            isAttacking = true;
            Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4) * 4);
            setEnemyToPartner();
        }
    }
    /// <summary>
    /// Slows time to 1%. Invoke counts scaled time, so the 0.05 s delay lasts about 5 s of real
    /// time.
    /// </summary>
    private void SpecialPounceAttackForPowerAttack()
    {
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:PowanceAttack");
       
        Time.timeScale = 0.01f;
        isAttacking = true;
        Invoke("ResetPounceAttack", 0.05f);
    }

    /// <summary>
    /// Shows one of ClawSplash1 to ClawSplash3, since Random.Range(1, 4) yields 1 to 3, and hides
    /// it 2 s later. Then it puts the unit onto LockedObject, clears the target, restores time and
    /// runs one idle movement step.
    /// </summary>
    void ResetPounceAttack()
    {
        SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
       
        SingletonForScripts<UIReferenceManager>.Instance.ShowHud();

        ClawNumber = UnityEngine.Random.Range(1, 4);
        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("ClawSplash" + ClawNumber);

        Invoke("DisableClaw", 2f);

        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 20;
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0;
        transform.position = LockedObject.transform.position;
        LockedObject = null;
        Time.timeScale = 1.0f;
        isAttacking = false;
        
        HideTargetButton();
        SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");
        PlayerMovement(Vector2.zero);
    }


    /// <summary>
    /// Plays the jump and strikes 0.2 s later through SpecialPounceAttack.
    /// </summary>
    private void ElectricJumpEffect()
    {
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("PowerUps:ElectricAttack");
        PlayAnimation("JumpAttack");
        Invoke("SpecialPounceAttack", .2f);
        SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
    }

    /// <summary>
    /// At timeScale 0.01, the 0.01 s delay before ResetSpecialAttack lasts about 1 s of real time.
    /// </summary>
    private void SpecialPounceAttack()
    {
        Time.timeScale = 0.01f;
        isAttacking = true;
        Invoke("ResetSpecialAttack", 0.01f);
    }

    /// <summary>
    /// Ends the strike: zoom flag down, controls back, and a pow effect 10 up and 1 along z from
    /// the target, removed after 3 s.
    /// </summary>
    void ResetSpecialAttack()
    {
        
        down = false;
        smoothTransition();
        SingletonForScripts<UIReferenceManager>.Instance.ShowSpecificHud("Controlls");

        ClawNumber = UnityEngine.Random.Range(1, 4);
        Invoke("DisableClaw", 2f);
        GameObject pow = (GameObject)Object.Instantiate(
            Resources.Load("Effects/pow"),
            LockedObject.transform.position + new Vector3(0, 10, 1),
            Quaternion.Euler(new Vector3(48,285,83))
            );

        Destroy(pow,3f);

      
        // The target's Charactor is switched back on so that QuickDeath can run. LockedObject is
        // cleared only after this last use.
        LockedObject.GetComponent<Charactor>().enabled = true;
        LockedObject.GetComponent<Charactor>().IsDeath = true;
        LockedObject.GetComponent<Charactor>().QuickDeath();
        gameObject.transform.LookAt(LockedObject.transform);
        Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0;
        Time.timeScale = 1.0f;
        isAttacking = false;

        CharactorAnimator.SetFloat("Walk", 0);
        CharactorAnimator.SetFloat("Fly", 1);

        PlayAnimation("JumpAttack");

        // isElectricAttack stays set for 1 more second. With measureDistance already false, the
        // homing block is skipped meanwhile.
        Invoke("disableNavMesh", 1);

        SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("ElectricAttack");

        HideTargetButton();
        LockedObject = null;
    }

    /// <summary>
    /// Ends the electric-attack state that ElectricAttackOnSelectedTarget began.
    /// </summary>
    void disableNavMesh()
    {
        isElectricAttack = false;
    }


    /// <summary>
    /// Hides the overlay whose number is in ClawNumber now; a later attack that picks a new number
    /// redirects it.
    /// </summary>
    void DisableClaw()
    {
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("ClawSplash" + ClawNumber);
    }


    /// <summary>
    /// FOR ATTACKS
    /// </summary>
    public void AttackButtonPress()
    {
        // Ends rest and plays the sound, then searches for a target within 12 units. With a
        // target, Attack itself schedules ResetAttack; without one, it is scheduled here.
        ResetResting();
        CharactorAnimator.SetFloat("Walk", 0.1f);

        SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack");
       
        CreateSphareColliderOnAttack();
        if (_collisionSystem.TargetObject)
        {
            isAttacking = true;

            // isAttacking is set just before the call because Attack applies damage only while it
            // is true.
            Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
            setEnemyToPartner();
            PlayAnimation("Attack");


        }
        else
        {
            isAttacking = true;
            PlayAnimation("Attack");
            Invoke("ResetAttack", 0.1f);
        }

        // After any attack, RunSpeed, and with it the descent speed, equals the WalkSpeed captured
        // in Start instead of the Agility value. Lowering down ends the sprint zoom but not the
        // sprint.
        RunSpeed = StoreRunSpeed;
        down = false;
    }


    /// <summary>
    /// Same flow as AttackButtonPress with the FlyAttack animation. Random.Range(0, 2) picks 0 or 1
    /// and so one of two sounds.
    /// </summary>
    public void FireBallAttack()
    {
        ResetResting();

        CharactorAnimator.SetFloat("Walk", 0.1f);
        if (isResting == false)
        {
            switch (Random.Range(0, 2))
            {
                case 0:
                    SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack");
                    break;

                case 1:
                    SingletonForScripts<SoundManager>.Instance.playAnimalSound("Attack2");
                    break;

            }
        }
        CreateSphareColliderOnAttack();
        if (_collisionSystem.TargetObject)
        {
            isAttacking = true;

            Attack(Constants.PlayerMakeDamage + (UserPrefs.dexterity - 4));
            setEnemyToPartner();
            PlayAnimation("FlyAttack");
        }
        else
        {
            isAttacking = true;
            PlayAnimation("FlyAttack");
            Invoke("ResetAttack", 0.1f);

        }

        RunSpeed = StoreRunSpeed;
        down = false;
    }

    /// <summary>
    /// Clears the target, then keeps the last Enemy-tagged collider in OverlapSphere's result,
    /// which is not necessarily the nearest.
    /// </summary>
    void CreateSphareColliderOnAttack()
    {
        _collisionSystem.TargetObject = null;
        Collider[] cols = Physics.OverlapSphere(transform.position, 12f);
        foreach (Collider c in cols)
        {
            if (c.gameObject.tag == "Enemy")
            {
                _collisionSystem.canAttack = true;
                _collisionSystem.TargetObject = c.gameObject;
            }
            continue;
        }
    }

    /// <summary>
    /// Gives every partner's behavior tree the current target as EnemyTarget.
    /// </summary>
    void setEnemyToPartner()
    {
        //Setting Target For Player Partner
        if (_collisionSystem.TargetObject != null && GameObject.FindWithTag("PlayerPartner"))
        {

            GameObject[] Players = GameObject.FindGameObjectsWithTag("PlayerPartner");

            for (int i = 0; i < Players.Length; i++)
            {
                Players[i].GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget", _collisionSystem.TargetObject);

            }

        }
    }

    /// <summary>
    /// Clears EnemyTarget on every partner's behavior tree.
    /// </summary>
    public void ResetEnemyToPartner()
    {
        //Reset Target For Player Partner
        if (GameObject.FindWithTag("PlayerPartner"))
        {

            GameObject[] Players = GameObject.FindGameObjectsWithTag("PlayerPartner");

            for (int i = 0; i < Players.Length; i++)
            {
                Players[i].GetComponent<Controller>().PartnerAI.SetVariableValue("EnemyTarget", null);

            }

        }
    }

    /// <summary>
    /// SWITCH BETWEEN ACTIVE PLAYER AND AI PARTNER
    /// </summary>
    public void setPartnerOrPlayer(bool setPlayer)
    {
        // Promotion: the camera follows the FollowTarget child, the AI is switched off, climbing
        // is allowed and the tag becomes Player. One idle PlayerMovement step settles tilt and
        // blends, and ControllerUi is pointed at this unit.
        if (setPlayer)
        {
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = gameObject.transform.FindChild("FollowTarget").transform;
            GetComponent<Rigidbody>().useGravity = false;
            PartnerAI.enabled = false;
            isAIActive = false;
            canfly = true;
            GetComponent<PlayerStatsSystem>().isActivePlayer = true;
            m_Capsule = GetComponents<CapsuleCollider>()[0];
            m_Capsule.enabled = true;
            gameObject.tag = "Player";
            PlayerMovement(Vector2.zero);
            GetComponent<Rigidbody>().isKinematic = false;
            isActive = true;
            FindObjectOfType<ControllerUi>().ActivePlayerGameObject = gameObject;

            if (!isLanding)
            {
                CharactorAnimator.SetFloat("Walk", 0f);
                CharactorAnimator.SetFloat("Fly", 1);
            }
        }
        else
        {
            // Demotion: AI on, tag PlayerPartner. StartCallWhenPlayerChange then binds MainPlayer
            // to whatever holds the Player tag, so the new leader must already be promoted. The
            // flying coroutine keeps this unit at the leader's height.
            GetComponent<Rigidbody>().useGravity = false;
            PartnerAI.enabled = true;
            gameObject.tag = "PlayerPartner";
            canfly = false;
            isActive = false;
            isAIActive = true;
            GetComponent<PlayerStatsSystem>().isActivePlayer = false;
            StartCallWhenPlayerChange();

            // A sleeping unit wakes through ResetWakeup after 2 s.
            if (isSleeping)
            {
                isSleeping = false;
                Invoke("ResetWakeup", 2f);
                PlayAnimation("Wakeup");
            }

            CancelInvoke("GoToRestMode");
            Invoke("ResetResting", 0.1f);
            StartCoroutine(flying());
        }
    }

    /// <summary>
    /// The NavMeshAgent is optional; the behavior tree is switched together with the animation.
    /// </summary>
    public void SleepPlayerPartner(bool sleep)
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (sleep)
        {
            if (agent)
            {
                agent.enabled = false;
            }
            PartnerAI.enabled = false;
            PlayAnimation("Sleep");
        }
        else
        {
            if (agent)
            {
                agent.enabled = true;
            }
            PartnerAI.enabled = true;
            PlayAnimation("Wakeup");
        }
    }

    /// <summary>
    /// HAND LEADERSHIP TO A PARTNER WHEN THE PLAYER DIES
    /// </summary>
    public void setOtherLeader()
    {
        // Only a dead unit hands over. FindGameObjectWithTag returns one partner if any exist;
        // that partner gets the flight state and control, and this unit revives as a partner 15 s
        // later. With no partner, the revive popup opens after 6 s.
        if (IsDeath)
        {
            GameObject partner = GameObject.FindGameObjectWithTag("PlayerPartner");
            if (partner)
            {
                isActive = false;
                SetVariables();
                partner.GetComponent<Controller>().setPartnerOrPlayer(true);
                StartCoroutine(SetPlayerAlive());
            }
            else
            {
                Invoke("ReviveDelay", 6f);
            }
        }
    }

    /// <summary>
    /// Copies isLanding, canfly, goUp and goDown from the leader to every partner. During a
    /// handover the dying unit carries DeadPlayer and is normally the one found.
    /// </summary>
    private void SetVariables()
    {
        GameObject[] Players = GameObject.FindGameObjectsWithTag("PlayerPartner");

        for (int i = 0; i < Players.Length; i++)
        {
            Controller partner = Players[i].GetComponent<Controller>();
            Controller leader = null;

            if (GameObject.FindWithTag("Player"))
            {
                leader = GameObject.FindWithTag("Player").GetComponent<Controller>();
            }
            else if (GameObject.FindWithTag("DeadPlayer"))
            {
                leader = GameObject.FindWithTag("DeadPlayer").GetComponent<Controller>();
            }

            if (leader != null)
            {
                partner.isLanding = leader.isLanding;
                partner.canfly = leader.canfly;
                partner.goUp = leader.goUp;
                partner.goDown = leader.goDown;
            }
        }
    }

    /// <summary>
    /// Opens the revive popup only if no object tagged PopUp exists yet.
    /// </summary>
    private void ReviveDelay()
    {
        if (!GameObject.FindWithTag("PopUp"))
        {
            Object.Instantiate(Resources.Load("UI/Revive"));
        }
    }

    /// <summary>
    /// Full health and hunger and the wake animation; the tag and role are left as they are.
    /// </summary>
    public void AliveAfterWatchVideo()
    {
        Debug.Log("Got Alive");
        IsDeath = false;
        setHealth(Health);
        PlayerHealth.setHealth(getHealth(), Health);
        PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
        PlayAnimation("Wakeup");
    }

    /// <summary>
    /// WaitForSeconds counts scaled time. After 15 s the unit gets full health and hunger and goes
    /// back to being a partner.
    /// </summary>
    IEnumerator SetPlayerAlive()
    {
        yield return new WaitForSeconds(15f);

        PlayAnimation("Wakeup");
        IsDeath = false;
        setHealth(Health);
        PlayerHealth.setHealth(getHealth(), Health);
        PlayerStats.CurrentHunger = PlayerStats.MaxHunger;
        setPartnerOrPlayer(false);
    }

    /// <summary>
    /// DRINKING AND EATING PROGRESS
    /// </summary>
    private void DrinkingProgress()
    {
        // Starts only on the button-down step, where canDrink is set and not already drinking. It
        // cancels rest, resets the bar to 0 of 2 and plays the sound.
        if (CrossPlatformInputManager.GetButtonDown("Drink") && _collisionSystem.canDrink && !drinking)
        {
            drinking = true;
            CancelInvoke("GoToRestMode");
            Invoke("ResetResting", 0.1f);
            PlayAnimation("Eat");
            CurrentEatUnits = 0;
            maxEatUnits = 2;
            eatStartTime = Time.time;
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Drink");
        }

        // Releasing the button abandons the drink: the bar resets and no reward is given.
        if (CrossPlatformInputManager.GetButtonUp("Drink"))
        {
            CurrentEatUnits = 0;
            SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = 0;
            drinking = false;
        }

        if (drinking)
        {
            // Reads the shared startTime. Stamina code does not run while drinking, because the
            // movement gate in FixedUpdate excludes that state.
            eatCurrentTime = Time.time - startTime;
            IncreaseInDrinkProgress(EatTimeChange(0.01f));
        }
    }

    /// <summary>
    /// Adds to the bar and updates the Drink button's FillAmount image. Reaching the cap of 2 ends
    /// drinking and calls ResetDrinking for the reward.
    /// </summary>
    private void IncreaseInDrinkProgress(float value)
    {
        if (CurrentEatUnits < maxEatUnits)
        {
            CurrentEatUnits += value;
            Image fill = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Drink").transform.FindChild("FillAmount").GetComponent<Image>();
            fill.fillAmount = CurrentEatUnits / maxEatUnits;

            if (CurrentEatUnits >= maxEatUnits)
            {
                CurrentEatUnits = maxEatUnits;
                drinking = false;
                fill.fillAmount = 0;
                ResetDrinking();
            }
        }
    }

    /// <summary>
    /// Needs canEat and a TargetEatObject. Holding the button fills the bar; releasing it early
    /// cancels with no reward.
    /// </summary>
    private void EatingProgress()
    {
        if (CrossPlatformInputManager.GetButtonDown("Eat") && _collisionSystem.canEat && _collisionSystem.TargetEatObject != null && !eating)
        {
            eating = true;
            CancelInvoke("GoToRestMode");
            Invoke("ResetResting", 0.1f);
            PlayAnimation("Eat");
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Eat1");
            CurrentEatUnits = 0;
            maxEatUnits = 2;
            eatStartTime = Time.time;
        }

        if (CrossPlatformInputManager.GetButtonUp("Eat"))
        {
            CurrentEatUnits = 0;
            SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("FillAmount").GetComponent<Image>().fillAmount = 0;
            eating = false;
        }

        if (eating)
        {
            eatCurrentTime = Time.time - startTime;
            IncreaseInEatProgress(EatTimeChange(0.01f));
        }
    }

    /// <summary>
    /// Reaching the cap calls EatObject on the target's Charactor, adds 9 hunger and 25 XP, and
    /// ends eating.
    /// </summary>
    private void IncreaseInEatProgress(float value)
    {
        if (CurrentEatUnits < maxEatUnits)
        {
            CurrentEatUnits += value;
            Image fill = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("FillAmount").GetComponent<Image>();
            fill.fillAmount = CurrentEatUnits / maxEatUnits;

            if (CurrentEatUnits >= maxEatUnits)
            {
                CurrentEatUnits = maxEatUnits;
                eating = false;
                if (_collisionSystem.TargetEatObject)
                {
                    _collisionSystem.TargetEatObject.GetComponent<Charactor>().EatObject();
                }
                fill.fillAmount = 0;
                PlayerStats.IncreaseInHunger(9);
                levelManager.IncreaseInXp(25);
                ResetEating();
            }
        }
    }

    /// <summary>
    /// Returns 0.03 once more than _delay has passed, then restarts the clock. At the default 0.02
    /// s step every step ticks, so filling 2 units takes 67 steps, about 1.3 s of holding.
    /// </summary>
    public float EatTimeChange(float _delay)
    {
        if (eatCurrentTime > _delay)
        {
            eatCurrentTime = 0;
            startTime = Time.time;
            return .03F;
        }

        return 0;
    }

    /// <summary>
    /// Needs a MatePosition child. The mate's AI, collider and physics are switched off and it is
    /// snapped to that child. The first time in a profile, when hasCub is false, an Egg is spawned
    /// and the flag is saved, so later matings spawn none.
    /// </summary>
    private void MateScene()
    {
        Transform matePosition = gameObject.transform.FindChild("MatePosition");
        if (matePosition)
        {
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Mate");

            GameObject mate = _collisionSystem.MateObject;
            mate.GetComponent<Controller>().PartnerAI.enabled = false;
            mate.GetComponent<Animator>().SetTrigger("Mate");
            mate.GetComponent<CapsuleCollider>().enabled = false;
            mate.GetComponent<Rigidbody>().isKinematic = true;
            mate.transform.position = matePosition.position;
            mate.transform.eulerAngles = matePosition.eulerAngles;

            PlayAnimation("Mate");
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();

            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 120;
            Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 5.5f;
            MateEffect.SetActive(true);
            isMate = true;

            if (!UserPrefs.hasCub)
            {
                Object.Instantiate(Resources.Load("WolfPrefabsRagdoll/Egg"), transform.position, Quaternion.identity);
                UserPrefs.hasCub = true;
                UserPrefs.Save();
            }

            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Mate");
        }
    }

    /// <summary>
    /// RANDOM POINT AROUND PLAYER FOR POWER ATTACK!
    /// </summary>
    /// <returns></returns>
    public GameObject GetRandomPoint()
    {
        // Random.Range(0, 3) yields 0, 1 or 2, so one of the PointA, PointB and PointC children is
        // returned.
        int RandomValue = Random.Range(0, 3);

        switch (RandomValue)
        {
            case 0:
                return transform.FindChild("PointA").gameObject;

            case 1:
                return transform.FindChild("PointB").gameObject;

            case 2:
                return transform.FindChild("PointC").gameObject;

            default:
                return null;

        }

    }

    private void placePointonBody(GameObject hud, GameObject c, string value)
    {

        GameObject mark = (GameObject)Object.Instantiate(Resources.Load("UIPrefabs/PowerAttackTarget"));
        mark.transform.SetParent(hud.transform);
        mark.transform.localScale = new Vector3(1, 1, 1);


        mark.GetComponent<PowerAttackTarget>().inSidePlacement = value;
        mark.GetComponent<PowerAttackTarget>().Target = c.gameObject;
        LockedObject = c.gameObject;
        return;
    }

    /// <summary>
    /// JOIN CLAN REVIVE
    /// </summary>
    public void JoinClanAgain()
    {
        // Picks a random name from Lion_Names. Setting name on the component renames the
        // GameObject. IsEnemy is cleared before Start so that Start runs its set-up. The new
        // DataKey is set before SaveData, which therefore keeps it.
        string clanName = Constants.Lion_Names[UnityEngine.Random.Range(0, Constants.Lion_Names.Length)];
        _collisionSystem.ClanObject.GetComponent<Controller>().Name = clanName;
        _collisionSystem.ClanObject.GetComponent<Controller>().name = clanName;
        _collisionSystem.ClanObject.GetComponent<Controller>().IsEnemy = false;
        _collisionSystem.ClanObject.GetComponent<Controller>().Start();
        _collisionSystem.ClanObject.GetComponent<BehaviorTree>().enabled = true;
        _collisionSystem.ClanObject.GetComponent<Controller>().PlayAnimation("Rest");
        _collisionSystem.ClanObject.gameObject.tag = "PlayerPartner";
        _collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().enabled = true;
        _collisionSystem.ClanObject.GetComponent<PlayerStatsSystem>().Awake();
        _collisionSystem.ClanObject.GetComponent<Controller>().DataKey = (clanName + UnityEngine.Random.Range(1, 15));
        _collisionSystem.ClanObject.GetComponent<Controller>().SaveData();
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
    }

    /// <summary>
    /// Allows climbing again after a landing cleared canfly, and sets the flight blends.
    /// </summary>
    public void setFly()
    {
        canfly = true;
        CharactorAnimator.SetFloat("Walk", 0f);
        CharactorAnimator.SetFloat("Fly", 1);
    }

    /// <summary>
    /// Starts the coroutine that keeps a partner at the leader's height.
    /// </summary>
    public void LandToFly()
    {
        StartCoroutine(flying());
    }

    /// <summary>
    /// Runs the short landing coroutine.
    /// </summary>
    public void FlyToLand()
    {
        StartCoroutine(Landing());
    }
    
    /// <summary>
    /// Only the take-off case acts. A landed partner stops descending, plays FlyBegin and follows
    /// the leader's height.
    /// </summary>
    public void SupportFly(bool up)
    {
        if (up ==true)
        {
            if (isLanding)
            {
                goDown = false;
                isLanding = false;
                PlayAnimation("FlyBegin");
                CharactorAnimator.SetFloat("Fly", 1);
                StartCoroutine(flying());
            }
            
            
        }
    }

    /// <summary>
    /// After 1 s, the leader is looked up once. Every 0.01 s this unit copies the leader's height
    /// while it is tagged PlayerPartner, until that leader lands or is destroyed.
    /// </summary>
    IEnumerator flying()
    {
        yield return new WaitForSeconds(1f);
        GameObject playerObj = GameObject.FindWithTag("Player");
        while(playerObj != null && playerObj.GetComponent<Controller>().isLanding == false)
        {
            if (gameObject.tag == "PlayerPartner")
            {
                transform.position = new Vector3(transform.position.x, playerObj.transform.position.y, transform.position.z);
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(1f);

    }


    /// <summary>
    /// Lets physics act for 0.1 s while Land plays, then sets the Rigidbody kinematic.
    /// </summary>
    IEnumerator Landing()
    {
        GameObject playerObj = GameObject.FindWithTag("Player");
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        Debug.Log("Is landed now ");
        PlayAnimation("Land");
        CharactorAnimator.SetFloat("Fly", 0f);
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// Invoked 1 s after touchdown to zero both blends.
    /// </summary>
    public void setLand()
    {
        CharactorAnimator.SetFloat("Walk", 0f);
        CharactorAnimator.SetFloat("Fly", 0);
    }

    /// <summary>
    /// Acts only when the array holds at least two objects.
    /// </summary>
    void DargonBonesEffectEnabled()
    {
        if (Dragonbones.Length > 1)
        {
            foreach (GameObject effect in Dragonbones)
            {
                effect.SetActive(true);
            }
        }
    }
    void DargonBonesEffectDisabled()
    {
        if(Dragonbones.Length > 1)
        {
            foreach (GameObject effect in Dragonbones)
            {
                effect.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shows the effect objects and hides them again 2 s later.
    /// </summary>
    public void DragonFlyEffect()
    {
        DargonBonesEffectEnabled();
        Invoke("DargonBonesEffectDisabled", 2);
    }
    /// <summary>
    /// Spawns the fire effect 4 units ahead at 3 above the pivot. After 1 s it destroys whichever
    /// object FindWithTag returns for AttackEffect.
    /// </summary>
    public void GenerateFireEffect()
    {
        GameObject Effect = (GameObject)Instantiate(AttackFireEffect, transform.position + transform.forward * 4, transform.rotation);
        Effect.transform.position = new Vector3(Effect.transform.position.x, transform.position.y + 3, Effect.transform.position.z);

        //Player Effect Disable
        Destroy(GameObject.FindWithTag("AttackEffect"),1);
       
    }



    #region new Gender List

    /// <summary>
    /// Body materials: SetMaleOrFemale uses element 0 for male and 1 for female, so it needs at
    /// least two.
    /// </summary>
    public Material[] Mt;

    /// <summary>
    /// Swaps the dragon child's material, giving that renderer its own material.
    /// </summary>
    public void SetMaleOrFemale(bool Male)
    {
        if(Male)
        {
            gameObject.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material = Mt[0];
        }

        if(!Male)
        {
            gameObject.transform.FindChild("dragon").GetComponent<SkinnedMeshRenderer>().material = Mt[1];
        }
    }

    #endregion
}
