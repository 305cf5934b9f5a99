using UnityEngine;
using BehaviorDesigner.Runtime;

// A wild creature (prey, enemy, lone dragon, fruit). At zero health it plays "Death", its AI and
// agent stop and it is retagged "Dead", so the player can eat or grab it.
// Expects: an Animator (trigger "Death"); a BehaviorTree and NavMeshAgent if it moves. A creature
// tagged "JoinClan" can join the pride; its isFemale picks the partner prefab.
public class Charactor : Animal {

	public bool IsDeath;
	public float Health = 100;

	void Awake() {
		// Awake runs even while the script is disabled (grabbed), so health is always set.
		setHealth(Health);
	}

	public void gethit(float amount) {
		if (IsDeath) {
			return;
		}
		setHealth(getHealth() - amount);
		if (getHealth() <= 0) {
			Die();
		}
	}

	// Used by the electric attack, which has already set IsDeath, so it dies whatever the flag says.
	public void QuickDeath() {
		Die();
	}

	void Die() {
		IsDeath = true;
		setHealth(0);
		PlayAnimation("Death");
		if (GetComponent<BehaviorTree>()) {
			GetComponent<BehaviorTree>().enabled = false;
		}
		if (GetComponent<NavMeshAgent>()) {
			GetComponent<NavMeshAgent>().enabled = false;
		}
		gameObject.tag = "Dead";
	}

	// The body is gone, so no exit trigger will hide the Eat button: it is hidden here. Deactivated
	// first, so this frame's trigger stay (Destroy waits for the frame's end) cannot show it again.
	public void EatObject() {
		SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	// Replaces this creature by a pride partner of the same gender at the same place, names it
	// from Constants.Lion_Names and saves it as a pride record.
	public void JoinClan() {
		string prefab = isFemale ? "WolfPrefabsRagdoll/DragonFemalePartner" : "WolfPrefabsRagdoll/DragonMalePartner";
		GameObject partner = (GameObject)Instantiate(Resources.Load(prefab), transform.position, transform.rotation);
		Controller partnerController = partner.GetComponent<Controller>();
		partnerController.Name = Constants.Lion_Names[Random.Range(0, Constants.Lion_Names.Length)];
		partnerController.isFemale = isFemale;
		partner.name = partnerController.Name;
		partnerController.SaveData();
		Destroy(gameObject);
	}
}
