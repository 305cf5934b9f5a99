using UnityEngine;

// On the root of the popups UI/Buy, UI/Revive and UI/Treasure (tagged "PopUp"). Their buttons call
// Buy() (Buy popup), WatchVideo() (Revive popup) and Close().
public class PopUp : MonoBehaviour {

	public bool BuyPowerAttack;
	public bool BuyElectricAttack;

	// Asks billing for each flagged attack; only a paid purchase grants it.
	public void Buy() {
		if (BuyPowerAttack) {
			if (Monetization.Billing.Purchase("power_attack")) {
				UserPrefs.PowerAttack++;
			} else {
				Debug.Log("Purchase not completed: power_attack");
			}
		}
		if (BuyElectricAttack) {
			if (Monetization.Billing.Purchase("electric_attack")) {
				UserPrefs.ElectricAttack++;
			} else {
				Debug.Log("Purchase not completed: electric_attack");
			}
		}
		UserPrefs.Save();
		SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		Close();
	}

	// A watched rewarded video revives the dead leader, back as the tagged Player.
	public void WatchVideo() {
		Monetization.RewardedVideo.Show(OnVideoFinished);
	}

	void OnVideoFinished(bool watched) {
		if (watched) {
			GameObject leader = null;
			// A leader that handed over is tagged DeadPlayer too until it is back; the leader is the
			// active one.
			foreach (GameObject dead in GameObject.FindGameObjectsWithTag("DeadPlayer")) {
				if (leader == null || dead.GetComponent<Controller>().isActive) {
					leader = dead;
				}
			}
			if (leader != null) {
				leader.tag = "Player";
				leader.GetComponent<Controller>().AliveAfterWatchVideo();
			}
		}
		Close();
	}

	public void Close() {
		Destroy(gameObject);
	}
}
