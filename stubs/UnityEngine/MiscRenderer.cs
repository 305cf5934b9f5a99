// Stand-in for the Unity engine's Renderer, SkinnedMeshRenderer and Material (UnityEngine): only the material and its colour.
namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;

		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
		}
	}

	public class Renderer : Component {
		Material assigned;
		bool ownCopy;

		// Like Unity, reading material gives this renderer its own copy, so changing it changes this object only.
		public Material material {
			get {
				if (assigned == null) {
					assigned = new Material();
					ownCopy = true;
				} else if (!ownCopy) {
					assigned = new Material(assigned);
					assigned.name = assigned.name + " (Instance)";
					ownCopy = true;
				}
				return assigned;
			}
			set {
				assigned = value;
				ownCopy = false;
			}
		}

		internal override void OnCloned() {
			ownCopy = false;
		}
	}

	public class SkinnedMeshRenderer : Renderer {
	}
}
