// Stand-in for the Unity engine's services (UnityEngine): Resources, PlayerPrefs, Debug, Application, script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public static class Resources {
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load<Object>(path); }

		// A prefab the host registered, else a blank placeholder named after the path's last part (kept for next time).
		public static T Load<T>(string path) where T : Object {
			bool objectLike = typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T));
			string key = objectLike ? path : typeof(T).Name + ":" + path;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object found;
			if (!assets.TryGetValue(key, out found)) {
				// Unity's Resources.Load gives null when nothing lies at the path; here an unknown
				// path yields a new empty GameObject or a blank instance of T instead.
				if (objectLike) EngineHost.RegisterPrefab(path, (GameObject)(found = new GameObject(name)));
				else {
					found = assets[key] = (Object)Activator.CreateInstance(typeof(T), true);
					found.name = name;
				}
			}
			var g = found as GameObject;
			if (g != null && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
			return found as T;
		}
	}

	// Kept in EngineHost.SaveFolder/PlayerPrefs.txt (one "key<TAB>type<TAB>value" a line), written at each change.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return EngineHost.SaveFolder == null ? null : Path.Combine(EngineHost.SaveFolder, "PlayerPrefs.txt"); } }

		internal static void Load() {
			values.Clear();
			if (FilePath == null || !File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath)) {
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string v = Regex.Unescape(p[2]);
				values[Regex.Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		public static void Save() {
			if (FilePath == null) return;
			var lines = new List<string>();
			foreach (var kv in values) {
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(Escape(kv.Key) + "\t" + type + "\t" + Escape(v));
			}
			Directory.CreateDirectory(EngineHost.SaveFolder);
			File.WriteAllLines(FilePath, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		/// <summary>
		/// Unity's PlayerPrefs reaches disk only on Save or at quit; here every Set rewrites the
		/// whole file.
		/// </summary>
		static void Set(string key, object value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		static T Get<T>(string key, T defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Unity flags this as an error in its log; here it prints to standard output just as Log
		/// does.
		/// </summary>
		public static void LogError(object message) { Log(message); }
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		// As in Unity the level changes at the end of the current frame (at once when called outside a frame).
		public static void LoadLevel(int index) {
			EngineHost.pendingLevel = index;
			if (!EngineHost.stepping) EngineHost.LoadPending();
		}
	}

	/// <summary>
	/// Unity's enum also has RequireReceiver; only this member exists here.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
