// Stand-in for the Unity engine's events (UnityEngine.Events): listeners added in code, called by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			calls.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in calls.ToArray())
				call();
		}

		// A cloned component gets its own event with the same listeners (their targets are not remapped).
		internal UnityEvent Copy() {
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy.calls = new List<UnityAction>(calls);
			return copy;
		}
	}

	public abstract class UnityEvent<T0> {
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			calls.Add(call);
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in calls.ToArray())
				call(arg0);
		}

		internal UnityEvent<T0> Copy() {
			UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
			copy.calls = new List<UnityAction<T0>>(calls);
			return copy;
		}
	}
}
