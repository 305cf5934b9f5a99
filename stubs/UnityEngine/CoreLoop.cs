// Stand-in for the Unity engine's player loop (UnityEngine): Time, coroutines, and the host's EngineHost that runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)EngineHost.now; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
		internal bool done;
	}

	// Host-only, not Unity API: the example and tests drive the engine through this class.
	public static class EngineHost {
		const double Eps = 1e-6;
		internal static bool building, stepping;
		internal static double now, fixedTime;
		internal static int pendingLevel = -1;
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string saveFolder;

		internal class Invocation {
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly double due;
			internal Invocation(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
		}

		// Host-only: Application.LoadLevel(n) destroys the scene, then this builds level n.
		public static Action<int> SceneLoader;
		// Host-only: trigger name -> what the clip's animation event calls (Animator.SetTrigger runs it).
		public static Dictionary<string, Action<Animator>> AnimationEvents = new Dictionary<string, Action<Animator>>();

		// Host-only: PlayerPrefs live in SaveFolder/PlayerPrefs.txt, read again when this is set.
		public static string SaveFolder { get { return saveFolder; } set { saveFolder = value; PlayerPrefs.Load(); } }

		// Host-only: forgets every object, asset, timer and input; time back to 0.
		public static void Reset() {
			var all = new List<GameObject>(GameObject.scene);
			foreach (var a in Resources.assets.Values) {
				a.destroyed = true;
				if (a is GameObject) ((GameObject)a).Tree(all, false);
			}
			foreach (var g in all) {
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			GameObject.scene.Clear();
			Resources.assets.Clear();
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			now = fixedTime = 0;
			Time.frameCount = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			building = stepping = false;
			pendingLevel = -1;
			Application.loadedLevel = 0;
			Input.HostClear();
			CrossPlatformInputManager.HostClear();
			Random.HostReset();
			PlayerPrefs.Load();
		}

		// Host-only: objects made between these two are woken together at EndScene, as at a scene load.
		public static void BeginScene() { building = true; }
		public static void EndScene() {
			building = false;
			Wake(new List<GameObject>(GameObject.scene), false);
		}

		// Host-only: takes the object out of the scene into the asset store, for Resources.Load and Instantiate.
		public static void RegisterPrefab(string path, GameObject prefab) {
			if (!ReferenceEquals(prefab.transform.parentT, null)) prefab.transform.parentT.children.Remove(prefab.transform);
			prefab.transform.parentT = null;
			prefab.asset = true;
			var tree = new List<GameObject>();
			prefab.Tree(tree, false);
			foreach (var g in tree) GameObject.scene.Remove(g);
			Resources.assets[path] = prefab;
		}

		// Host-only: runs frames for that many seconds of unscaled time.
		public static void Run(float seconds) {
			for (int n = (int)Math.Ceiling(seconds / 0.02 - 1e-3); n > 0; n--) Step();
		}

		// Host-only: one frame of 0.02 s, in Unity's order.
		public static void Step() {
			stepping = true;
			Time.frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			now += Time.deltaTime;
			foreach (var m in Live()) if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
			while (fixedTime + Time.fixedDeltaTime <= now + Eps) {
				fixedTime += Time.fixedDeltaTime;
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}
			Each("Update");
			foreach (var co in routines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) co.done = true;
				else if (co.frame < Time.frameCount && co.until <= now + Eps && (co.waitFor == null || co.waitFor.done)) Advance(co);
			}
			routines.RemoveAll(co => co.done);
			foreach (var i in invokes.ToArray()) {
				if (i.due > now + Eps || !invokes.Remove(i)) continue;
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
			Each("LateUpdate");
			var due = destroys.FindAll(d => d.Value <= now + Eps);
			destroys.RemoveAll(d => d.Value <= now + Eps);
			foreach (var d in due) Object.DestroyNow(d.Key);
			LoadPending();
			Input.EndFrame();
			CrossPlatformInputManager.EndFrame();
			stepping = false;
		}

		static List<MonoBehaviour> Live() {
			var r = new List<MonoBehaviour>();
			foreach (var g in GameObject.scene)
				if (g.activeInHierarchy) foreach (var c in g.components) if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) r.Add((MonoBehaviour)c);
			return r;
		}

		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		static void Each(string method) {
			foreach (var m in Live()) if (m.started && Runs(m)) Call(m, method);
		}

		internal static void LoadPending() {
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (var g in GameObject.scene.ToArray()) if (ReferenceEquals(g.transform.parentT, null)) Object.DestroyNow(g);
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			Application.loadedLevel = level;
			BeginScene();
			if (SceneLoader != null) SceneLoader(level);
			EndScene();
		}

		// Awake (once) then OnEnable for each behaviour of the active objects; all = OnEnable also for ones awake before.
		internal static void Wake(List<GameObject> objects, bool all) {
			foreach (var g in objects)
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour && g.activeInHierarchy) Wake((MonoBehaviour)c, all);
		}

		internal static void Wake(MonoBehaviour m, bool all) {
			if (m.destroyed || (m.awoken && !all)) return;
			if (!m.awoken) {
				m.awoken = true;
				Call(m, "Awake");
			}
			if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
		}

		// After an object's activeInHierarchy may have changed: wake it or disable it with its children.
		internal static void Activation(GameObject g, bool was) {
			if (building || was == g.activeInHierarchy) return;
			var tree = new List<GameObject>();
			g.Tree(tree, true);
			if (!was) { Wake(tree, true); return; }
			foreach (var o in tree)
				foreach (var c in o.components.ToArray()) {
					var m = c as MonoBehaviour;
					if (m == null) continue;
					foreach (var co in routines) if (ReferenceEquals(co.owner, m)) co.done = true;
					if (m.awoken && m.enabled) Call(m, "OnDisable");
				}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) routines.Add(co);
			return co;
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Advance(Coroutine co) {
			bool more = false;
			try { more = co.routine.MoveNext(); } catch (Exception e) { Report(e); }
			if (!more) { co.done = true; return; }
			var wait = co.routine.Current as WaitForSeconds;
			co.frame = Time.frameCount;
			co.until = wait != null ? now + wait.seconds : 0;
			co.waitFor = co.routine.Current as Coroutine;
		}

		// Magic methods by name: private and inherited ones too, with no parameter or one.
		internal static MethodInfo Method(Type type, string name) {
			var key = (type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
			return methods[key] = found;
		}

		// Calls it like Unity: an exception is printed and the frame goes on; a returned IEnumerator runs as a coroutine.
		internal static void Call(MonoBehaviour m, string name, object arg = null) {
			var mi = Method(m.GetType(), name);
			if (mi == null) return;
			object r = null;
			try { r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); } catch (Exception e) { Report(e); }
			if (r is IEnumerator) m.StartCoroutine((IEnumerator)r);
		}

		static void Report(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var trace = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + trace);
		}
	}
}
