using UnityEngine;

// Instance is the scene's T, found once; a scene without one gets it on a new GameObject named
// after T. A destroyed instance (new scene) is looked up again.
public class SingletonForScripts<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
