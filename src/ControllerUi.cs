/*
 * Routes on-screen button events to the Controller components of the tagged player and its
 * partners. Most handlers look up the object tagged "Player" again before acting, so the cached
 * reference follows whichever object carries that tag. The up and down handlers set flags on the
 * player and on every "PlayerPartner", and each press clears the opposite flag. Lock buttons start
 * a coroutine that waits until no popup is open, then spawns a buy popup marked by the button ID.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControllerUi : MonoBehaviour {

    public GameObject ActivePlayerGameObject;

    // Use this for initialization
	void Start () {
        ActivePlayerGameObject = GameObject.FindWithTag("Player");
	}

    //Active player 
    public void setActivePlayer () {
        ActivePlayerGameObject = GameObject.FindWithTag("Player");
    }

    //Defalut on click event for all buttons
    public void onButtonPress(string source) {
        // The source string goes unchanged to Controller.UIButtonPress. If no player is found,
        // nothing is sent and the lookup is simply repeated.
        setActivePlayer();
        if (ActivePlayerGameObject != null) {
            ActivePlayerGameObject.GetComponent<Controller>().UIButtonPress(source);
        } else {
            setActivePlayer();
        }
    }


    //On Attack button press, get the active player and play attack or land
    public void AttackButton() {
        setActivePlayer();
        if (ActivePlayerGameObject != null) {
            // A landing player does the regular attack. Otherwise the press goes through
            // onButtonPress as "JumpAttack".
            if (ActivePlayerGameObject.GetComponent<Controller>().isLanding) {
                ActivePlayerGameObject.GetComponent<Controller>().AttackButtonPress();
            } else {
                onButtonPress("JumpAttack");
            }
        }  else {
            setActivePlayer();
        }
    }

    //On up button press
    public void OnUpBtnPointerUp() {

        // Releasing up clears only goUp and leaves goDown and instant_land as they were.
        if (GameObject.FindWithTag("Player")) {
            GameObject.FindWithTag("Player").GetComponent<Controller>().goUp = false;
        }

        if (GameObject.FindGameObjectWithTag("PlayerPartner")) {
            foreach (GameObject t in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
                t.GetComponent<Controller>().goUp = false;
            }
        }
    }

    //On Up button press for main player and partners
    public void OnUpBtnPointerDown() {

        // Pressing up also clears goDown and instant_land, so a pending descent or instant landing
        // cannot override the climb.
        if (GameObject.FindWithTag("Player")) {
            GameObject.FindWithTag("Player").GetComponent<Controller>().goUp = true;
            GameObject.FindWithTag("Player").GetComponent<Controller>().goDown = false;
            GameObject.FindWithTag("Player").GetComponent<Controller>().instant_land = false;
        }

        if (GameObject.FindGameObjectWithTag("PlayerPartner")) {
            foreach (GameObject t in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
                t.GetComponent<Controller>().goUp = true;
                t.GetComponent<Controller>().goDown = false;
                t.GetComponent<Controller>().instant_land = false;
            }
        }
    }

    //On down button up
    public void OnDownBtnPointerUp() {
        // Unlike the up handlers, the down handlers use the cached player and look it up only when
        // that reference is missing.
        if (!ActivePlayerGameObject)
            setActivePlayer();
        Controller DownActiveMain = ActivePlayerGameObject.GetComponent<Controller>();
        DownActiveMain.goDown = false;

        foreach (GameObject partners_down in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
            partners_down.GetComponent<Controller>().goDown = false;
        }
    }

    //On down button down 
    public void OnDownBtnPointerDown() {
        if (!ActivePlayerGameObject)
            setActivePlayer();
        Controller DownActiveMain = ActivePlayerGameObject.GetComponent<Controller>();
        DownActiveMain.goUp = false;
        DownActiveMain.goDown = true;

        foreach (GameObject partners_down in GameObject.FindGameObjectsWithTag("PlayerPartner")) {
            partners_down.GetComponent<Controller>().goUp = false;
            partners_down.GetComponent<Controller>().goDown = true;
        }
    }



    /// <summary>
    /// Blocks a second popup coroutine while one is still waiting. ShowBuypopup resets it at its
    /// end.
    /// </summary>
    bool isClicked;
    public void OnLockButtonPress(string ID) {
        if (!isClicked) {
            isClicked = true;
            StartCoroutine(ShowBuypopup(ID));
        }
    }
    public void onInstantLandbtnClick() {
        if (!ActivePlayerGameObject)
            setActivePlayer();
        Controller DownActiveMain = ActivePlayerGameObject.GetComponent<Controller>();
        DownActiveMain.instant_land = true;
    }


    private IEnumerator ShowBuypopup(string ID) {
        // Polls once per second until no "PopUp"-tagged object exists, so a buy popup never opens
        // on top of another popup.
        while (GameObject.FindWithTag("PopUp")) {
            yield return new WaitForSeconds(1);
        }
        GameObject g = (GameObject)Instantiate(Resources.Load("UI/Buy"));
        // Both checks run, so an ID containing "Power" and "Electric" sets both flags on the same
        // popup.
        if (ID.Contains("Power")) {
            g.GetComponent<PopUp>().BuyPowerAttack = true;
        }
        if (ID.Contains("Electric")) {
            g.GetComponent<PopUp>().BuyElectricAttack = true;
        }
        isClicked = false;
    }
}
