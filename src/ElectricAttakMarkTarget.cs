using UnityEngine;

// The mark prefab UIPrefabs/ElectricTarget (tagged "Target", a RectTransform placed under the
// InGameHud): stays over Target on screen; a touch inside its rect sends the leader at Target.
public class ElectricAttakMarkTarget : MonoBehaviour {

	public Transform Target;
	private Vector2 insidePoint;

	void Update() {
		if (Target == null) {
			Destroy(gameObject);
			return;
		}
		Vector3 onScreen = Camera.main.WorldToScreenPoint(Target.position);
		transform.position = new Vector3(onScreen.x, onScreen.y, 0);

		RectTransform area = GetComponent<RectTransform>();
		if (Input.GetMouseButtonDown(0) && RectTransformUtility.ScreenPointToLocalPointInRectangle(area, Input.mousePosition, null, out insidePoint) && area.rect.Contains(insidePoint)) {
			SelectTarget();
		}
	}

	// Also usable as a button handler; a leader already flying at a mark ignores the rest.
	public void SelectTarget() {
		GameObject player = GameObject.FindWithTag("Player");
		if (player && !player.GetComponent<Controller>().isElectricAttack) {
			player.GetComponent<Controller>().ElectricAttackOnSelectedTarget(Target);
		}
	}
}
