/*
 * Turns trigger overlaps between this character and tagged scene objects into UI buttons, flags
 * and stored targets that other code reads when the player acts. OnTriggerEnter sets them up,
 * OnTriggerStay re-offers buttons whose conditions can become true during an overlap, and
 * OnTriggerExit clears them, so the three must stay in step for each tag. Apart from the water
 * height change, everything is skipped unless the cached Controller reports isActive, so only the
 * controlled character drives the shared UI. Pickup tags update saved UserPrefs counters and
 * quests, and an Egg contact starts a delayed partner activation.
 */
using UnityEngine;
using System;

public class PlayerCollisionSystem : MonoBehaviour {

    /// <summary>
    /// True between entering and leaving a DenArea trigger; while true, DenObject holds that den,
    /// which the mating check reads.
    /// </summary>
    public bool inDenArea;

    public bool isSwim ;
    public bool canEat;
    public bool canDrink;
    public bool isSprint;
    public bool isSneak;
    public bool ishitRagdoll;
    public bool canAttack;
    public GameObject TargetObject;
    public GameObject DenObject;
    public GameObject MateObject;
    public GameObject TargetEatObject;

    public GameObject ClanObject;
    /// <summary>
    /// Cached in Awake; every trigger handler reads its isActive flag first, so a Controller must
    /// be on the same object.
    /// </summary>
    private Controller _controller;
    public GameObject RaddollBones;

    void Awake()
    {
        // Setting up the references.
        _controller = GetComponent<Controller>(); 

        isSwim = false;

        isSneak = false;
    }
    private void Start()
    {
        // Only the active character hides these buttons; inactive characters leave the shared UI
        // alone, matching the early returns in the trigger handlers.
        if (_controller.isActive)
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Drink");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Mate");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Inactive characters only adjust their NavMeshAgent in water: a baseOffset of -0.7 draws
        // them lower while inside, and OnTriggerExit restores 0.03.
        if (!_controller.isActive)
        {
            if (other.gameObject.tag == "Water")
            {
                this.gameObject.GetComponent<UnityEngine.NavMeshAgent>().baseOffset = -0.7f;
            }
            return;
        }


        if (other.gameObject.tag == "DenArea")
        {
            inDenArea = true;
            DenObject = other.gameObject;

            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("DenStats");
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Storage");

            other.GetComponent<DenScript>().DisplayStats();
        }

        // Pee is offered in a den that is not this character's own and Sleep in its own, both only
        // while isLanding is set; OnTriggerStay repeats the Pee check, so it appears if landing
        // happens after entry.
        if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen && _controller.isLanding )
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Pee");
        }
        if (other.gameObject.tag == "DenArea" && other.gameObject.GetComponent<DenScript>().OwnDen && _controller.isLanding)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");
        }

        if (other.gameObject.tag == "Dead")
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat"); 
            canEat = true;
            TargetEatObject = other.gameObject;

            // A collector prefab is attached once per carcass: Instantiate names the copy with a
            // "(Clone)" suffix, so finding that child name means an earlier entry already added
            // one. Fruit gets its collector at local height 1, meat gets one scaled to 0.2 at
            // height 3.
            if (TargetEatObject.gameObject.name.Contains("Fruit"))
            {
                if (TargetEatObject.transform.FindChild("StoreFruit(Clone)") == null)
                {
                    GameObject NewCollector = Instantiate(Resources.Load("Collect/StoreFruit")) as GameObject;
                    NewCollector.transform.SetParent(TargetEatObject.transform);
                    NewCollector.GetComponent<RectTransform>().localPosition = new Vector3(0, 1, 0);
                }
            }
            else
            {
                if (TargetEatObject.transform.FindChild("StoreMeat(Clone)") == null)
                {
                    GameObject NewCollector = Instantiate(Resources.Load("Collect/StoreMeat")) as GameObject;
                    NewCollector.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                    NewCollector.transform.SetParent(TargetEatObject.transform);
                    NewCollector.GetComponent<RectTransform>().localPosition = new Vector3(0, 3, 0);
                }
            }
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
            canEat = true;
            TargetEatObject = other.gameObject;
        }

        // getPartnerCount counts PlayerPartner-tagged objects, so with a cap of 3 and three
        // partners present no JoinClan offer is made; both tags store the touched object as the
        // ClanObject to join.
        if (other.gameObject.tag == "JoinClan" && getPartnerCount() < Constants.MaxPartnerCount)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
            ClanObject = other.gameObject;
        }
        if (other.gameObject.tag == "PlayerPartnerUnJoined" && getPartnerCount() < Constants.MaxPartnerCount)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
            ClanObject = other.gameObject;
        }

        // Entering water switches to swim state: landing is cleared, the FlyBegin trigger and a
        // stamina reset go to the Controller, the first CapsuleCollider's center is moved, and
        // Drink replaces Sprint on the UI.
        if (other.gameObject.tag == "Water")
        {
            SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");
            isSwim = true;
            _controller.isLanding = false;
            _controller.CharactorAnimator.SetTrigger("FlyBegin");
            _controller.ResetStamina();
            this.GetComponents<CapsuleCollider>()[0].center = new Vector3(0, 0.6f, 0.6f);
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Drink");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sprint");
            canDrink = true;
        }

        // Depends on DenObject set by an earlier DenArea entry; mating is offered only in this
        // character's own den and only toward a living female partner.
        if (inDenArea && DenObject.GetComponent<DenScript>().OwnDen && other.gameObject.tag == "PlayerPartner" && !other.GetComponent<Controller>().IsDeath && other.GetComponent<Controller>().isFemale && UserPrefs.CurrentLevel >= 0)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Mate");
            MateObject = other.gameObject;
        }

        // Not offered while sprinting; OnTriggerStay repeats this test, so the button appears once
        // sprinting stops inside the area.
        if (other.gameObject.tag == "SneakArea" && !isSprint)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sneak");
        }

        if (other.gameObject.tag == "Graveyard")
        {
            SingletonForScripts<EffectReferance>.Instance.ShowEffect("DustStorm");
        }

        // Each power-up pickup raises a counter in UserPrefs, saves it at once, removes the pickup
        // object, reports a quest task and refreshes the special attack buttons.
        if (other.gameObject.tag == "ElectricAttack")
        {
            UserPrefs.ElectricAttack += 1;
            UserPrefs.Save();
            Destroy(other.gameObject);
            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("FindElectricAtack");
            SingletonForScripts<SoundManager>.Instance.playGameEffectSound("PowerUp");
            SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
            Instantiate(Resources.Load("UI/Treasure"));
        }

        if (other.gameObject.tag == "PowerAttack")
        {
            UserPrefs.PowerAttack++;
            UserPrefs.Save();
            Destroy(other.gameObject);
            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("FindPowerAtack");
            SingletonForScripts<SoundManager>.Instance.playGameEffectSound("PowerUp");
            SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
        }

        if (other.gameObject.tag == "Gold")
        {
            UserPrefs.ElectricAttack += 1;
            UserPrefs.Save();
            Destroy(other.gameObject);
            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("FindGold");
            SingletonForScripts<SoundManager>.Instance.playGameEffectSound("PowerUp");
            SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
            Instantiate(Resources.Load("UI/Treasure"));
        }

        // Eggs react only from level index 3 upward and only while a cub exists that has not grown
        // up.
        if (other.gameObject.tag == "Egg" && UserPrefs.CurrentLevel >= 3)
        {

            if (UserPrefs.hasCub && !UserPrefs.isGrownCubUp)
            {
                other.GetComponent<Animator>().enabled = true;
                // The egg is destroyed after 5 s and the partner is activated after 6 s, so the
                // egg is gone before the cub appears; Invoke looks the method up by its name
                // string, so renaming ChangeEggToPartner breaks this call without a compile error.
                Destroy(other.gameObject, 5);
                Invoke("ChangeEggToPartner", 6);
            }
        }
    }
    void ChangeEggToPartner()
    {
        GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().ActiveCubAsPartner();
    }
    void OnTriggerExit(Collider other)
    {
        if (!_controller.isActive)
        {
            if (other.gameObject.tag == "Water")
            {
                this.gameObject.GetComponent<UnityEngine.NavMeshAgent>().baseOffset = 0.03f;
            }
            return;
        }
        if (other.gameObject.tag == "JumpPosition")
        {
            _controller.PlayAnimation("JumpAttack");
        }

        if (other.gameObject.tag == "DenArea")
        {
            inDenArea = false;
            DenObject = null;

            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("DenStats");
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Storage");
        }

        if (other.gameObject.tag == "Enemy")
        {
            canAttack = false;
            TargetObject = null;
        }

        // Only the meat collector is removed here. The implicit bool test on TargetEatObject
        // treats a carcass that was already destroyed as absent, so FindChild is not called on it.
        if (other.gameObject.tag == "Dead")
        {
            
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
            if (TargetEatObject && TargetEatObject.transform.FindChild("StoreMeat(Clone)"))
            {
                Destroy(TargetEatObject.transform.FindChild("StoreMeat(Clone)").gameObject);
            }

            canEat = false;
            TargetEatObject = null;

            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
            canEat = false;
            TargetEatObject = null;
        }
        if (other.gameObject.tag == "JoinClan")
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
            ClanObject = null;
        }
        if (other.gameObject.tag == "PlayerPartnerUnJoined")
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
            ClanObject = null;
        }

        if (other.gameObject.tag == "Water")
        {
            isSwim = false;

            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Drink");
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sprint");
            this.GetComponents<CapsuleCollider>()[0].center = new Vector3(0, 0.6f, 0.6f);
            canDrink = false;
        }

        if (other.gameObject.tag == "SneakArea")
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sneak");
            isSneak = false;
        }

        // Reads the Controller on the partner, so every PlayerPartner-tagged object that leaves
        // must have one; only female partners clear the Mate offer, matching the entry condition.
        if (other.gameObject.tag == "PlayerPartner" && other.GetComponent<Controller>().isFemale)
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("Mate");
            MateObject = null;
        }

        // The graveyard quest task is reported when leaving the area, after the dust storm effect
        // is hidden.
        if (other.gameObject.tag == "Graveyard")
        {
            SingletonForScripts<EffectReferance>.Instance.HideEffect("DustStorm");
            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("ElephantGraveyard");
        }
    }

    /// <summary>
    /// Runs on every physics step while an overlap lasts and restores offers that entry could not
    /// make or that exit cleared. JoinClan is re-offered only while ClanObject is empty, and the
    /// Eat target follows whichever carcass is reported last.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (!_controller.isActive)
        {
            return;
        }

        if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen && _controller.isLanding)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Pee");
        }
        if (other.gameObject.tag == "JoinClan" && getPartnerCount() < Constants.MaxPartnerCount && ClanObject == null)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
            ClanObject = other.gameObject;
        }

        if (other.gameObject.tag == "Dead")
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
            canEat = true;
            TargetEatObject = other.gameObject;
        }

        if (other.gameObject.tag == "Water")
        {
            canDrink = true;
        }

        if (other.gameObject.tag == "SneakArea" && !isSprint)
        {
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sneak");
        }
    }
    public void RagdollEffect()
    {
    }
    void changeCam()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 5);
    }
    /// <summary>
    /// Returns from the ragdoll display: the Animator is turned back on, the ragdoll bones object
    /// is hidden and ishitRagdoll is cleared.
    /// </summary>
    void ResetEffect()
    {
        this.gameObject.GetComponent<Animator>().enabled = true;
        RaddollBones.SetActive(false);

        ishitRagdoll = false;
    }
    /// <summary>
    /// Scans the scene on each call; FindGameObjectsWithTag returns only active objects, so
    /// inactive partners are not counted.
    /// </summary>
    int getPartnerCount()
    {
        return GameObject.FindGameObjectsWithTag("PlayerPartner").Length;
    }
}
