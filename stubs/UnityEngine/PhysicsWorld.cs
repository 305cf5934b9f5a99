// Stand-in for the Unity engine's Physics and Collision (UnityEngine): a plain step (gravity, forces, resting on solids,
// trigger and collision messages) and analytic queries against spheres, capsules and axis-aligned boxes.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	/// <summary>
	/// An empty class in this stub, unlike Unity's Collision, which carries the contacts, the
	/// relative velocity and the other collider and body; scripts here can read nothing from it.
	/// </summary>
	public class Collision {
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		const float ContactSlop = 0.01f;
		const float MaxSubMove = 0.25f;

		struct Entry {
			public Collider c;
			public Rigidbody rb;
		}

		// An unordered pair of colliders, compared by reference.
		struct Pair {
			public Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
		}
		class PairComparer : IEqualityComparer<Pair> {
			public bool Equals(Pair p, Pair q) {
				return (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b)) || (ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
		}

		static HashSet<Pair> s_Triggers = new HashSet<Pair>(new PairComparer());
		static HashSet<Pair> s_Contacts = new HashSet<Pair>(new PairComparer());

		// host-only, not Unity API: one fixed step, run by the frame loop after FixedUpdate.
		internal static void Simulate(float dt) {
			List<Entry> all = new List<Entry>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				Shape s;
				if (c.enabled && c.GetShape(out s)) all.Add(new Entry { c = c, rb = c.attachedRigidbody });
			}
			Dictionary<Pair, Vector3> newContacts = new Dictionary<Pair, Vector3>(new PairComparer());
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) Step(rb, dt, all, newContacts);

			HashSet<Pair> triggers = new HashSet<Pair>(new PairComparer());
			foreach (Entry e in all) {
				if (e.rb == null) continue;
				foreach (Entry o in all) {
					if (ReferenceEquals(o.c, e.c) || ReferenceEquals(o.rb, e.rb) || !(e.c.isTrigger || o.c.isTrigger)) continue;
					Vector3 n;
					if (Separation(e.c, o.c, out n) <= 0f) triggers.Add(new Pair(e.c, o.c));
				}
			}
			foreach (Pair p in s_Triggers) {
				if (!triggers.Contains(p) && Live(p.a) && Live(p.b)) SendBoth("OnTriggerExit", p, null);
			}
			foreach (Pair p in triggers) SendBoth(s_Triggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p, null);
			s_Triggers = triggers;

			HashSet<Pair> contacts = new HashSet<Pair>(newContacts.Keys, new PairComparer());
			foreach (KeyValuePair<Pair, Vector3> kv in newContacts) {
				// Only OnCollisionEnter is sent, for pairs that were not in contact on the
				// previous step; Unity also sends OnCollisionStay while a contact lasts and
				// OnCollisionExit when it ends, and this stub sends neither.
				if (!s_Contacts.Contains(kv.Key)) SendBoth("OnCollisionEnter", kv.Key, kv.Value);
			}
			s_Contacts = contacts;
		}

		static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		// Each side's GameObject (and its Rigidbody's, when that is another object) gets the other collider, or a Collision.
		static void SendBoth(string message, Pair p, Vector3? relativeVelocity) {
			Send(message, p.a, p.b, relativeVelocity);
			Send(message, p.b, p.a, relativeVelocity);
		}
		static void Send(string message, Collider self, Collider other, Vector3? relativeVelocity) {
			if (!Live(self) || !Live(other)) return;
			object arg = other;
			// The relative velocity recorded in Resolve only chooses a Collision over the Collider
			// argument here; its value is dropped, whereas Unity's Collision exposes it as
			// relativeVelocity.
			if (relativeVelocity.HasValue) arg = new Collision();
			GameObject go = self.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void Step(Rigidbody rb, float dt, List<Entry> all, Dictionary<Pair, Vector3> contacts) {
			Transform t = rb.transform;
			if (rb.isKinematic) {
				if (rb.hasMovePosition) t.position = rb.movePosition;
				ClearPending(rb);
				return;
			}
			float m = rb.mass > 0f ? rb.mass : 1f;
			Vector3 v = rb.velocity + rb.force / m * dt;
			if (rb.useGravity) v += gravity * dt;
			v *= Mathf.Clamp01(1f - rb.drag * dt);
			Vector3 w = rb.angularVelocity + rb.torque / m * dt;
			w *= Mathf.Clamp01(1f - rb.angularDrag * dt);
			if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
			rb.velocity = v;
			rb.angularVelocity = w;

			if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;

			List<Entry> own = new List<Entry>();
			foreach (Entry e in all) if (ReferenceEquals(e.rb, rb) && !e.c.isTrigger) own.Add(e);
			// MovePosition teleports a dynamic body (as Unity does); its velocity still moves it.
			Vector3 jump = rb.hasMovePosition ? rb.movePosition - t.position : Vector3.zero;
			Vector3 move = jump + v * dt;
			int steps = (int)Mathf.Clamp((float)System.Math.Ceiling(move.magnitude / MaxSubMove), 1f, 100f);
			for (int i = 0; i < steps; i++) {
				t.position += jump / steps + rb.velocity * (dt / steps);
				Resolve(rb, own, all, contacts);
			}
			ClearPending(rb);
		}

		static void ClearPending(Rigidbody rb) {
			rb.force = Vector3.zero;
			rb.torque = Vector3.zero;
			rb.hasMovePosition = false;
		}

		// Pushes the body out of the solid colliders of other objects and stops its velocity into them.
		static void Resolve(Rigidbody rb, List<Entry> own, List<Entry> all, Dictionary<Pair, Vector3> contacts) {
			foreach (Entry e in own) {
				foreach (Entry o in all) {
					if (o.c.isTrigger || ReferenceEquals(o.rb, rb)) continue;
					Vector3 n;
					float sep = Separation(e.c, o.c, out n);
					if (sep > ContactSlop) continue;
					bool otherMoves = o.rb != null && !o.rb.isKinematic;
					if (sep < 0f) rb.transform.position -= n * (otherMoves ? sep * 0.5f : sep);
					Vector3 otherV = o.rb != null ? o.rb.velocity : Vector3.zero;
					Pair p = new Pair(e.c, o.c);
					if (!contacts.ContainsKey(p)) contacts[p] = rb.velocity - otherV;
					float vn = Vector3.Dot(rb.velocity, n);
					if (vn < 0f) rb.velocity -= n * vn;
				}
			}
		}

		// Signed gap between two colliders (negative: overlap depth); n points from b towards a.
		static float Separation(Collider a, Collider b, out Vector3 n) {
			Shape sa, sb;
			a.GetShape(out sa);
			b.GetShape(out sb);
			return Separation(sa, sb, out n);
		}

		static float Separation(Shape a, Shape b, out Vector3 n) {
			if (a.box && b.box) return BoxBox(a.min, a.max, b.min, b.max, out n);
			if (!a.box && !b.box) {
				Vector3 ca, cb;
				ClosestSegSeg(a.a, a.b, b.a, b.b, out ca, out cb);
				Vector3 d = ca - cb;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up;
				return dist - a.r - b.r;
			}
			bool flip = a.box;
			Shape seg = flip ? b : a, box = flip ? a : b;
			Vector3 ps, q;
			float gap = SegBox(seg.a, seg.b, box.min, box.max, out ps, out q);
			float sep;
			if (gap > 1e-6f) {
				n = (ps - q) / gap;
				sep = gap - seg.r;
			} else {
				Vector3 rr = new Vector3(seg.r, seg.r, seg.r);
				sep = BoxBox(Vector3.Min(seg.a, seg.b) - rr, Vector3.Max(seg.a, seg.b) + rr, box.min, box.max, out n);
			}
			if (flip) n = -n;
			return sep;
		}

		// Least push out along a world axis.
		static float BoxBox(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, out Vector3 n) {
			float best = float.PositiveInfinity;
			n = Vector3.up;
			for (int i = 0; i < 3; i++) {
				float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
				float o = Mathf.Min(up, down);
				if (o < best) {
					best = o;
					n = Vector3.zero;
					n[i] = up <= down ? 1f : -1f;
				}
			}
			return -best;
		}

		static Vector3 ClampToBox(Vector3 p, Vector3 min, Vector3 max) {
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		// Closest point ps on segment a..b to the box and q on the box; the distance is convex along the segment.
		static float SegBox(Vector3 a, Vector3 b, Vector3 min, Vector3 max, out Vector3 ps, out Vector3 q) {
			float lo = 0f, hi = 1f;
			if ((b - a).sqrMagnitude > 1e-10f) {
				for (int i = 0; i < 40; i++) {
					float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
					Vector3 p1 = a + (b - a) * m1, p2 = a + (b - a) * m2;
					if ((p1 - ClampToBox(p1, min, max)).sqrMagnitude <= (p2 - ClampToBox(p2, min, max)).sqrMagnitude) hi = m2;
					else lo = m1;
				}
			}
			ps = a + (b - a) * ((lo + hi) * 0.5f);
			q = ClampToBox(ps, min, max);
			return (ps - q).magnitude;
		}

		static void ClosestSegSeg(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2) {
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
			float s = 0f, t = 0f;
			if (a <= 1e-10f && e <= 1e-10f) {
			} else if (a <= 1e-10f) {
				t = Mathf.Clamp01(f / e);
			} else {
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-10f) {
					s = Mathf.Clamp01(-c / a);
				} else {
					float bb = Vector3.Dot(d1, d2), denom = a * e - bb * bb;
					s = denom > 1e-10f ? Mathf.Clamp01((bb * f - c * e) / denom) : 0f;
					t = (bb * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((bb - c) / a); }
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		static List<Collider> Queryable() {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				Shape s;
				if (c.enabled && c.GetShape(out s)) list.Add(c);
			}
			return list;
		}

		// Every enabled collider (triggers included) touching the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			Shape ball = new Shape { a = position, b = position, r = radius };
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Queryable()) {
				Shape s;
				c.GetShape(out s);
				Vector3 n;
				if (Separation(ball, s, out n) <= 0f) hits.Add(c);
			}
			return hits.ToArray();
		}

		// The nearest collider the ray enters (triggers included; colliders the ray starts inside are not hit).
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in Queryable()) {
				Shape s;
				c.GetShape(out s);
				float t;
				Vector3 n;
				if (RayShape(s, origin, dir, out t, out n) && t <= best) {
					best = t;
					found = true;
					// Only point is set from the hit in this stub; Unity's RaycastHit also reports
					// the distance, normal and collider, and the normal that RayShape works out is
					// not passed on.
					hitInfo = new RaycastHit { point = origin + dir * t };
				}
			}
			return found;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude);
		}

		static bool RayShape(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n) {
			t = 0f;
			n = Vector3.zero;
			if (s.box) return RayBox(o, d, s.min, s.max, out t, out n);
			Vector3 c1, c2;
			ClosestSegSeg(o, o, s.a, s.b, out c1, out c2);
			if ((o - c2).magnitude < s.r) return false;
			bool hit = false;
			t = float.PositiveInfinity;
			float ti;
			Vector3 ni;
			if (RaySphere(o, d, s.a, s.r, out ti, out ni) && ti < t) { t = ti; n = ni; hit = true; }
			if (RaySphere(o, d, s.b, s.r, out ti, out ni) && ti < t) { t = ti; n = ni; hit = true; }
			Vector3 axis = s.b - s.a;
			float len = axis.magnitude;
			if (len > 1e-6f) {
				Vector3 u = axis / len, m = o - s.a;
				Vector3 mp = m - u * Vector3.Dot(m, u), dp = d - u * Vector3.Dot(d, u);
				float A = Vector3.Dot(dp, dp), B = 2f * Vector3.Dot(mp, dp), C = Vector3.Dot(mp, mp) - s.r * s.r;
				float disc = B * B - 4f * A * C;
				if (A > 1e-10f && disc >= 0f) {
					ti = (-B - Mathf.Sqrt(disc)) / (2f * A);
					float along = Vector3.Dot(m + d * ti, u);
					if (ti >= 0f && ti < t && along >= 0f && along <= len) {
						t = ti;
						n = (o + d * ti - (s.a + u * along)).normalized;
						hit = true;
					}
				}
			}
			return hit;
		}

		static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n) {
			t = 0f;
			n = Vector3.zero;
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			if (cc > 0f && b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			if (t < 0f) return false;
			n = (o + d * t - c).normalized;
			return true;
		}

		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 n) {
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			t = 0f;
			n = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
			}
			if (axis < 0 || tmin > tmax || tmin < 0f) return false;
			t = tmin;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			return true;
		}
	}
}
