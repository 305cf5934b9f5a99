// Stand-in for the Unity engine's colliders (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider, CharacterController.
namespace UnityEngine {
	// World shape a collider is tested as: a segment a..b swept by radius r (sphere: a == b), or an axis-aligned box.
	internal struct Shape {
		public bool box;
		public Vector3 a, b;
		public float r;
		public Vector3 min, max;
	}

	public class Collider : Component {
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger;

		// The Rigidbody on this object, else on the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal Vector3 WorldCenter(Vector3 center) { return transform.position + transform.rotation * center; }

		// False for colliders the physics stand-in does not test.
		internal virtual bool GetShape(out Shape s) { s = new Shape(); return false; }
	}

	// Axis-aligned in world space: the object's rotation turns only the center offset; scale is not applied.
	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool GetShape(out Shape s) {
			Vector3 c = WorldCenter(center);
			Vector3 h = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
			s = new Shape { box = true, min = c - h, max = c + h };
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool GetShape(out Shape s) {
			Vector3 c = WorldCenter(center);
			s = new Shape { a = c, b = c, r = radius };
			return true;
		}
	}

	// direction: 0 = X, 1 = Y, 2 = Z axis of the object.
	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool GetShape(out Shape s) {
			Vector3 c = WorldCenter(center);
			Vector3 axis = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
			Vector3 half = transform.rotation * axis * Mathf.Max(0f, height * 0.5f - radius);
			s = new Shape { a = c - half, b = c + half, r = radius };
			return true;
		}
	}

	// Data only: the scripts just fetch it; the physics stand-in does not test it.
	public class CharacterController : Collider {
	}
}
