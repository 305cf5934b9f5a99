// Stand-in for the Unity engine's joints and navigation (UnityEngine): Joint, CharacterJoint, NavMeshAgent, NavMeshObstacle.
// Data only: nothing here moves a body; the navigation mesh and the AI that steers the agents are not rebuilt.
namespace UnityEngine {
	public class Joint : Component {
		public Rigidbody connectedBody;
	}

	public class CharacterJoint : Joint {
	}

	public class NavMeshAgent : Behaviour {
		public float baseOffset;
	}

	public class NavMeshObstacle : Behaviour {
	}
}
