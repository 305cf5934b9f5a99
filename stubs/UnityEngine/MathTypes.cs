// Stand-in for the Unity engine's Color, Rect, Ray, RaycastHit and Random (UnityEngine).
using System.Globalization;

namespace UnityEngine {
	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		// "RRGGBB", e.g. "FF8000"; TryParseHexString reads it back.
		public string ToHexStringRGB() { return Byte(r).ToString("X2") + Byte(g).ToString("X2") + Byte(b).ToString("X2"); }

		// Reads "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
		public static bool TryParseHexString(string text, out Color color) {
			color = new Color();
			if (text == null) return false;
			if (text.StartsWith("#")) text = text.Substring(1);
			if (text.Length != 6 && text.Length != 8) return false;
			int[] c = new int[4] { 255, 255, 255, 255 };
			for (int i = 0; i < text.Length / 2; i++) {
				if (!int.TryParse(text.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out c[i])) return false;
			}
			color = new Color(c[0] / 255f, c[1] / 255f, c[2] / 255f, c[3] / 255f);
			return true;
		}

		static int Byte(float f) { return Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}

	public struct Ray {
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
	}

	public static class Random {
		/// <summary>
		/// Unity seeds its generator differently at each start; here the seed is fixed at 1, so
		/// every run draws the same sequence.
		/// </summary>
		static System.Random s_Rng = new System.Random(1);

		// host-only, not Unity API: EngineHost.Reset reseeds, so a run repeats.
		internal static void HostReset() { s_Rng = new System.Random(1); }

		// Ints: min included, max excluded.
		public static int Range(int min, int max) { return max > min ? s_Rng.Next(min, max) : min; }
	}
}
