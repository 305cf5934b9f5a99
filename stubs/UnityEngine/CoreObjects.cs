// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the frame in which t seconds of scaled time have gone.
		public static void Destroy(Object obj, float t = 0f) {
			if (!Dead(obj)) EngineHost.destroys.Add(new KeyValuePair<Object, double>(obj, EngineHost.now + t));
		}

		internal static void DestroyNow(Object obj) {
			if (Dead(obj)) return;
			var c = obj as Component;
			// Destroying a Transform is silently ignored here, where Unity logs an error and keeps
			// the Transform.
			if (c is Transform) return;
			if (c != null) {
				var m = c as MonoBehaviour;
				if (m != null && m.awoken && m.enabled && c.gameObject.activeInHierarchy) EngineHost.Call(m, "OnDisable");
				if (m != null && m.awoken) EngineHost.Call(m, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var g = obj as GameObject;
			if (g == null) { obj.destroyed = true; return; }
			foreach (Transform child in g.transform) DestroyNow(child.gameObject);
			foreach (var k in g.components.ToArray()) DestroyNow(k);
			var p = g.transform.parentT;
			if (!ReferenceEquals(p, null)) p.children.Remove(g.transform);
			GameObject.scene.Remove(g);
			g.transform.destroyed = g.destroyed = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		// Deep clone of the hierarchy: every object and component is copied, then references into the copied
		// hierarchy (fields, lists, arrays, [Serializable] classes) are pointed at the copies, as Unity's serializer does.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			var comp = original as Component;
			var src = comp != null ? comp.gameObject : original as GameObject;
			// An Object that is neither a GameObject nor a Component is only shallow-copied here,
			// its reference fields shared with the original, where Unity copies it through its
			// serializer.
			if (ReferenceEquals(src, null)) {
				var o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var list = new List<GameObject>();
			CloneTree(src, map, list);
			foreach (var v in new List<object>(map.Values)) Remap(v, map, 0);
			var root = list[0];
			root.transform.parentT = null;
			root.transform.position = place ? position : src.transform.position;
			root.transform.rotation = place ? rotation : src.transform.rotation;
			root.name = src.name + "(Clone)";
			foreach (var g in list) {
				g.asset = g.destroyed = false;
				GameObject.scene.Add(g);
				foreach (var c in g.components) {
					c.destroyed = false;
					var m = c as MonoBehaviour;
					if (m != null) m.awoken = m.started = false;
					c.OnCloned();
				}
			}
			if (!EngineHost.building) EngineHost.Wake(list, false);
			return (Object)map[original];
		}

		static void CloneTree(GameObject g, Dictionary<object, object> map, List<GameObject> list) {
			list.Add((GameObject)(map[g] = g.MemberwiseClone()));
			// Every field is copied here, private and non-serialized ones too, where Unity's
			// Instantiate carries over only serialized fields and leaves the rest at their initial
			// values.
			foreach (var c in g.components) map[c] = c.MemberwiseClone();
			foreach (var t in g.transform.children) CloneTree(t.gameObject, map, list);
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void Remap(object o, Dictionary<object, object> map, int depth) {
			List<FieldInfo> fields;
			if (!fieldCache.TryGetValue(o.GetType(), out fields)) {
				fields = new List<FieldInfo>();
				for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.FieldType.IsValueType && f.FieldType != typeof(string)) fields.Add(f);
				fieldCache[o.GetType()] = fields;
			}
			foreach (var f in fields) {
				var v = f.GetValue(o);
				var n = Copy(v, map, depth);
				if (!ReferenceEquals(v, n)) f.SetValue(o, n);
			}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth) {
			if (v == null || v is string || v is Delegate) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			var t = v.GetType();
			if (t.IsValueType || depth > 7) return v;
			var a = v as Array;
			if (a != null) {
				var b = (Array)a.Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < b.Length; i++) b.SetValue(Copy(b.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(Copy(e, map, depth + 1));
				return l;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly) {
				var c = memberwise.Invoke(v, null);
				Remap(c, map, depth + 1);
				return c;
			}
			// Any other reference value, a Dictionary or Hashtable for example, stays shared
			// between original and copy here, where Unity's serializer would not carry it over to
			// the copy.
			return v;
		}

		// Components of type T on active objects in the scene (disabled components included, as in Unity).
		public static T[] FindObjectsOfType<T>() where T : Object {
			var r = new List<T>();
			foreach (var g in GameObject.scene)
				if (g.activeInHierarchy) {
					if (g is T) r.Add(g as T);
					foreach (var c in g.components) if (c is T) r.Add(c as T);
				}
			return r.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object {
			var a = FindObjectsOfType<T>();
			return a.Length > 0 ? a[0] : null;
		}
	}

	public sealed class GameObject : Object {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool asset, active = true;
		public string tag = "Untagged";

		public Transform transform { get; internal set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (ReferenceEquals(transform.parentT, null) ? !asset : transform.parentT.gameObject.activeInHierarchy); }
		}

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			scene.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			EngineHost.Activation(this, was);
		}

		// This object and its children, depth first (activeOnly: not below an inactive one).
		internal void Tree(List<GameObject> into, bool activeOnly) {
			into.Add(this);
			foreach (var t in transform.children) if (t.gameObject.active || !activeOnly) t.gameObject.Tree(into, activeOnly);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform)) {
				if (!(transform is RectTransform)) transform = new RectTransform().Replace(transform);
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			var m = c as MonoBehaviour;
			if (m != null && !EngineHost.building && activeInHierarchy) EngineHost.Wake(m, false);
			return c;
		}

		public T GetComponent<T>() {
			foreach (var c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>() {
			var r = new List<T>();
			foreach (var c in components) if (c is T) r.Add((T)(object)c);
			return r.ToArray();
		}

		// Depth first, self included; only active objects.
		public T GetComponentInChildren<T>() {
			var a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			var r = new List<T>();
			Collect(r);
			return r.ToArray();
		}

		void Collect<T>(List<T> r) {
			if (!activeInHierarchy) return;
			foreach (var c in components) if (c is T) r.Add((T)(object)c);
			foreach (var t in transform.children) t.gameObject.Collect(r);
		}

		// Calls the method on every MonoBehaviour of this object that has it, enabled or not.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			// The options argument is ignored: a message that no component receives is dropped
			// silently, where Unity logs an error under SendMessageOptions.RequireReceiver.
			foreach (var c in components.ToArray()) {
				var m = c as MonoBehaviour;
				if (m == null || EngineHost.Method(m.GetType(), methodName) == null) continue;
				EngineHost.Call(m, methodName, value);
			}
		}

		// Active objects only; "a/b" walks down from an object named a.
		public static GameObject Find(string name) {
			name = name.TrimStart('/');
			int i = name.IndexOf('/');
			string first = i < 0 ? name : name.Substring(0, i);
			foreach (var g in scene) {
				if (!g.activeInHierarchy || g.name != first) continue;
				if (i < 0) return g;
				var t = g.transform.Find(name.Substring(i + 1));
				if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined in the project gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (var g in scene) if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return scene.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		// Called on each copy made by Instantiate, after references are remapped: a component deep-copies
		// per-instance state here that the generic copy shares.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				var m = this as MonoBehaviour;
				if (m != null && m.awoken && !EngineHost.building && gameObject.activeInHierarchy) EngineHost.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		// Invokes run on scaled time, after Update, even on a disabled behaviour.
		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation(this, methodName, EngineHost.now + time)); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) {
			var mi = EngineHost.Method(GetType(), methodName);
			return StartCoroutine((IEnumerator)mi.Invoke(this, null));
		}
	}
}
