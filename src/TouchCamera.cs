using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Utility;

// On the main camera beside its SmoothFollow: while enabled, a touch dragged sideways (not on a
// HUD button) turns the view around the leader.
public class TouchCamera : MonoBehaviour {

	// Degrees per screen pixel dragged.
	public float RotateSpeed = 0.3f;

	private bool dragging;
	private float lastX;

	void OnEnable() {
		dragging = false;
	}

	void Update() {
		if (!Input.GetMouseButton(0) || EventSystem.current.IsPointerOverGameObject()) {
			dragging = false;
			return;
		}
		if (dragging) {
			GetComponent<SmoothFollow>().RotationY += (Input.mousePosition.x - lastX) * RotateSpeed;
		}
		dragging = true;
		lastX = Input.mousePosition.x;
	}
}
