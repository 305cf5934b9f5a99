using UnityEngine;

// Blood effects on or off, from the saved setting "Blood" (1 on, 0 off; on when never set).
public class QualitySetting : SingletonForScripts<QualitySetting> {

	public bool Blood = true;

	public void Start() {
		Blood = PlayerPrefs.GetInt("Blood", 1) == 1;
	}
}
