// Stand-in for the outside library AdvancedNightVision (an image effect): the component's enabled flag is whether night vision is on.
using UnityEngine;

namespace AdvancedNightVision {
	public class DemoAdvancedNightVision : MonoBehaviour {
	}
}
