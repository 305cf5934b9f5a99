// Stand-in for the Unity engine's Rigidbody and ForceMode (UnityEngine): state and forces; Physics.Simulate moves it.
namespace UnityEngine {
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		// Radians per second, world space.
		public Vector3 angularVelocity { get; set; }
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool useGravity = true;
		public bool isKinematic = false;

		internal Vector3 force;
		internal Vector3 torque;
		internal bool hasMovePosition;
		internal Vector3 movePosition;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else force += f;
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }

		// The inertia is taken as the mass about every axis.
		public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }
		public void AddRelativeTorque(float x, float y, float z) { torque += transform.rotation * new Vector3(x, y, z); }

		// Taken at the next physics step; the last call before it wins.
		public void MovePosition(Vector3 position) { hasMovePosition = true; movePosition = position; }
	}
}
