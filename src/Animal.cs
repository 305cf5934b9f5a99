using UnityEngine;

// Base of Controller and Charactor: the animator and the speed, health and damage values they set.
public class Animal : MonoBehaviour {

	public Animator CharactorAnimator;
	public bool isFemale;

	private int Speed;
	private float CurrentHealth;
	private int DamageAmount;

	public void setSpeed(int value) {
		Speed = value;
	}

	public void setHealth(float value) {
		CurrentHealth = value;
	}

	public float getHealth() {
		return CurrentHealth;
	}

	public void setDamageAmount(int value) {
		DamageAmount = value;
	}

	// Sets the trigger of that name; the animator is looked up once if no one has assigned it yet.
	public void PlayAnimation(string animationName) {
		if (CharactorAnimator == null) {
			CharactorAnimator = GetComponent<Animator>();
		}
		if (CharactorAnimator != null) {
			CharactorAnimator.SetTrigger(animationName);
		}
	}
}
