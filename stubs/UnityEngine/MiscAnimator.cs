// Stand-in for the Unity engine's Animator (UnityEngine): keeps the parameters; no clips play.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		HashSet<string> triggers = new HashSet<string>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}

		// The clip a trigger starts may carry an animation event; the host ties it to a method (EngineHost.AnimationEvents).
		public void SetTrigger(string name) {
			triggers.Add(name);
			System.Action<Animator> animationEvent;
			if (EngineHost.AnimationEvents != null && EngineHost.AnimationEvents.TryGetValue(name, out animationEvent))
				animationEvent(this);
		}

		internal override void OnCloned() {
			bools = new Dictionary<string, bool>(bools);
			floats = new Dictionary<string, float>(floats);
			triggers = new HashSet<string>(triggers);
		}
	}
}
