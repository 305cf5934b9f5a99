// Stand-in for the outside library UnityStandardAssets.Utility.SmoothFollow (as the game changed it, with RotationY): a camera behind and above its target.
using UnityEngine;

namespace UnityStandardAssets.Utility {
	public class SmoothFollow : MonoBehaviour {
		public Transform target;
		public float distance = 10f;
		public float height = 5f;
		public float RotationY;

		// Puts the camera distance behind and height above the target, turned RotationY degrees about it, looking at it.
		void LateUpdate() {
			if (!target)
				return;
			Quaternion turn = Quaternion.Euler(0f, target.eulerAngles.y + RotationY, 0f);
			transform.position = target.position - turn * Vector3.forward * distance + Vector3.up * height;
			transform.LookAt(target.position);
		}
	}
}
