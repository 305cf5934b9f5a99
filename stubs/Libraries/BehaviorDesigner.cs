// Stand-in for the outside library BehaviorDesigner.Runtime: a behavior tree's variables; the AI graphs are assets and do not run.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime {
	public abstract class SharedVariable {
		public abstract object GetValue();
		public abstract void SetValue(object value);

		internal SharedVariable Copy() {
			return (SharedVariable)MemberwiseClone();
		}
	}

	public class SharedVariable<T> : SharedVariable {
		public T Value;

		public override object GetValue() {
			return Value;
		}

		public override void SetValue(object value) {
			Value = (T)value;
		}
	}

	public class SharedGameObjectList : SharedVariable<List<GameObject>> {
		public SharedGameObjectList() {
			Value = new List<GameObject>();
		}
	}

	public class BehaviorTree : Behaviour {
		Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

		public SharedVariable GetVariable(string name) {
			SharedVariable variable;
			return variables.TryGetValue(name, out variable) ? variable : null;
		}

		public void SetVariable(string name, SharedVariable item) {
			variables[name] = item;
		}

		// With no graph asset to declare the variable, the first value creates it.
		public void SetVariableValue(string name, object value) {
			SharedVariable variable = GetVariable(name);
			if (variable == null) {
				variable = new SharedVariable<object>();
				variables[name] = variable;
			}
			variable.SetValue(value);
		}

		internal override void OnCloned() {
			Dictionary<string, SharedVariable> copies = new Dictionary<string, SharedVariable>();
			foreach (KeyValuePair<string, SharedVariable> pair in variables)
				copies[pair.Key] = pair.Value.Copy();
			variables = copies;
		}
	}
}
