/*
 * Fires a fireball toward the point the user taps or clicks, within a panel, a distance limit and
 * a cooldown. Each frame while CanPowerAttack is set, a held primary button inside the
 * "AttackFireBallPanel" rect, not over any UI element, casts a ray from the main camera. A hit
 * within DistanceToFire triggers Controller.FireBallAttack, or the regular attack if the player is
 * landing. throwFireBall then spawns the projectile, aimed at the stored hit point or, in the main
 * menu, at TargetHit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapControl : MonoBehaviour {

    Ray ray;
    RaycastHit hit;
    public bool MainMenu;
    public Transform TargetHit;

    //stores the game object for the power ball
    public GameObject FireBall;

    public Transform FirePosition;
    public bool CanPowerAttack;

    private int fingerID1 = -1;
    private int fingerID2 = -1;
    private int fingerID3 = -1;

    private float CoolDownTimer = 0.0f ,coolDownValue = 0.0f;
    private float DistanceBetweenPlayerAndTarget;
    private Vector3 Difference;
    private Quaternion LookAt;
    private GameObject TempObj;
    [HideInInspector]
    public bool AnyButtonPress = false;
    private Controller controller;
    public RectTransform TouchArea;
    public Vector2 insidePoints;

    //The current Main player.
    public Controller player_controller;

    void Awake() {
        // Pointer IDs 0 to 2 are the first three touches checked against UI elements in Update.
        fingerID1 = 0;
        fingerID2 = 1;
        fingerID3 = 2;
        //set the initial cool down time to 0 seconds.
        CoolDownTimer = 0f;
        // With coolDownValue at 0, the timer resets to 0, so a held button can fire on every frame
        // that qualifies.
        coolDownValue = 0f;

        AnyButtonPress = false;
        // Targets farther than 500 units from this object are ignored.
        DistanceToFire = 500;
    }

   
    // Use this for initialization
    void Start () {
        controller = GetComponent<Controller>();
        //Touch area is initalized in the template prefab.
        if (GameObject.Find("AttackFireBallPanel")) {
        TouchArea = GameObject.Find("AttackFireBallPanel").GetComponent<RectTransform>();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (CanPowerAttack) {
            CoolDownTimer -= Time.deltaTime;
            // Needs an elapsed cooldown, AnyButtonPress unset, the primary button held and the
            // pointer inside TouchArea. Without a TouchArea nothing fires.
            if (CoolDownTimer <= 0.0f && !AnyButtonPress &&  Input.GetMouseButton(0) && ExclusionOfUIButtonsMouse(Input.mousePosition)) {
                // Any of the first three touches, or the mouse, being over a UI element cancels
                // the whole frame.
                if (EventSystem.current.IsPointerOverGameObject(fingerID1) || EventSystem.current.IsPointerOverGameObject(fingerID2) || EventSystem.current.IsPointerOverGameObject(fingerID3) || EventSystem.current.IsPointerOverGameObject()) {
                    return;
                }
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit)) {

                    DistanceBetweenPlayerAndTarget = Vector3.Distance(transform.position, hit.point);

                    if (FireBall && FirePosition && DistanceBetweenPlayerAndTarget <= DistanceToFire) {
                        // player_controller must be assigned. Its landing state decides between
                        // the fireball and the regular attack, both run on this object's
                        // Controller.
                        if (!player_controller.isLanding) {
                            CoolDownTimer = coolDownValue;
                            controller.FireBallAttack();
                            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("PowerAttack");
                        } else {
                            controller.AttackButtonPress();
                        }
                    }
                }
            }
        }
    }
    private float DistanceToFire;
    public void throwFireBall() {
        TempObj = (GameObject)Instantiate(FireBall, FirePosition.position, Quaternion.identity);
        if (!MainMenu) {
            // Uses the hit from the last raycast in Update, so outside the main menu this must
            // follow a successful raycast.
            TempObj.GetComponent<FireballObject>().TargetPosition = hit.point;
        } else {
            TempObj.GetComponent<FireballObject>().TargetPosition = TargetHit.position;    
        }
    }

    /// <summary>
    /// Returns true only when TouchArea exists and the touch position, converted to the panel's
    /// local space with no camera, lies inside its rect.
    /// </summary>
    private bool ExclusionOfUIButtons(Touch t) {
        if (TouchArea != null) {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchArea, t.position, null, out insidePoints)) {
                if (TouchArea.rect.Contains(insidePoints)) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        } else {
            return false;
        }
    }
    /// <summary>
    /// Mouse-position counterpart of the touch check. This is the version Update uses.
    /// </summary>
    private bool ExclusionOfUIButtonsMouse(Vector2 t) {
        if (TouchArea != null) {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(TouchArea, t, null, out insidePoints)) {
                if (TouchArea.rect.Contains(insidePoints)) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        } else {
            return false;
        }
    }
}
