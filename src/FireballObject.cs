using UnityEngine;

// The power attack's fireball: flies straight to TargetPosition and is removed there.
public class FireballObject : MonoBehaviour {

	public Vector3 TargetPosition;
	public float Speed = 150f;

	void Update() {
		float distance = Vector3.Distance(transform.position, TargetPosition);
		float step = Speed * Time.deltaTime;
		if (distance <= step) {
			transform.position = TargetPosition;
			Destroy(gameObject);
		} else {
			transform.position = Vector3.Lerp(transform.position, TargetPosition, step / distance);
		}
	}
}
