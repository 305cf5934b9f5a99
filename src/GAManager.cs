using UnityEngine;

// Analytics: the service is not part of the game, so design events are only logged.
public class GAManager : SingletonForScripts<GAManager> {

	public void LogDesignEvent(string eventName) {
		Debug.Log("GA design event: " + eventName);
	}
}
