// Stand-in for the Unity engine's Rigidbody and ForceMode (UnityEngine): state and forces; Physics.Simulate moves it.
namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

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
		internal bool hasMoveRotation;
		internal Quaternion moveRotation;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) force += f;
			else if (mode == ForceMode.Acceleration) force += f * mass;
			else if (mode == ForceMode.Impulse) velocity += f / mass;
			else velocity += f;
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * f, mode); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }

		// The inertia is taken as the mass about every axis.
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) torque += t;
			else if (mode == ForceMode.Acceleration) torque += t * mass;
			else if (mode == ForceMode.Impulse) angularVelocity += t / mass;
			else angularVelocity += t;
		}
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * t, mode); }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }

		// Taken at the next physics step; the last call before it wins.
		public void MovePosition(Vector3 position) { hasMovePosition = true; movePosition = position; }
		public void MoveRotation(Quaternion rotation) { hasMoveRotation = true; moveRotation = rotation; }
	}
}
