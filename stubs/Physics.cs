// Stand-in for the engine's physics: colliders, CharacterController, Rigidbody, ray casts, overlaps and contact messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		// As in the engine: the rigidbody's transform when the collider belongs to one.
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider != null ? collider.transform : null; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
		// World-space shape; a bare Collider is a point at its transform.
		internal virtual Shape World() { Vector3 p = transform.position; return Shape.Capsule(p, p, 0); }
		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 lo, hi; World().Bounds(out lo, out hi);
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}
		internal static float MaxAbs(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// The sphere is always centred on the transform's position: this stub has no center
		/// offset, unlike Unity's SphereCollider, which has a center property that shifts the
		/// sphere in local space.
		/// </summary>
		internal override Shape World() { Vector3 c = transform.position; return Shape.Capsule(c, c, radius * MaxAbs(transform.lossyScale)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box is always centred on the transform's position: this stub has no center offset,
		/// unlike Unity's BoxCollider, whose center property shifts the box in local space.
		/// </summary>
		internal override Shape World()
		{
			Vector3 s = transform.lossyScale; Quaternion q = transform.rotation;
			Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			return Shape.Box(transform.position, q * new Vector3(1, 0, 0), q * new Vector3(0, 1, 0), q * new Vector3(0, 0, 1), h);
		}
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// This stub has no center, slopeLimit, stepOffset or skinWidth, which Unity's
		/// CharacterController has. Here isGrounded and velocity are plain writable fields, while
		/// in Unity they are read-only properties.
		/// </summary>
		public float height = 2, radius = 0.5f;
		public bool isGrounded;
		public Vector3 velocity;

		// Always upright: a vertical segment around the centre.
		internal override Shape World()
		{
			Vector3 s = transform.lossyScale, c = transform.position;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z)), half = Math.Max(0, height * Math.Abs(s.y) / 2 - r);
			return Shape.Capsule(c - Vector3.up * half, c + Vector3.up * half, r);
		}

		/// <summary>
		/// Unity's Move slides the capsule along surfaces, climbs steps up to stepOffset and
		/// refuses slopes steeper than slopeLimit. Here the motion is cut into small steps and the
		/// capsule is only pushed out of each overlap. So there is no step climbing and no slope
		/// limit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			List<Collider> all = Physics.Live();
			Vector3 start = transform.position, pos = start;
			Shape me = World();
			Vector3 oa = me.a - start, ob = me.b - start;
			int n = Mathf.Clamp((int)Math.Ceiling(motion.magnitude / Math.Max(me.r * 0.5f, 0.02f)), 1, 200);
			Vector3 step = motion / n;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			for (int i = 0; i < n; i++)
			{
				pos += step;
				for (int iter = 0; iter < 4; iter++)
				{
					bool pushed = false;
					foreach (Collider o in all)
					{
						if (ReferenceEquals(o, this) || o.isTrigger || Physics.InTree(o.transform, transform) || !Physics.Collide(this, o)) continue;
						Vector3 nrm, pt;
						float gap = Shape.Gap(pos + oa, pos + ob, me.r, o.World(), out nrm, out pt);
						if (gap >= 0) continue;
						pos += nrm * -gap; pushed = true;
						flags |= nrm.y > 0.3f ? CollisionFlags.Below : nrm.y < -0.3f ? CollisionFlags.Above : CollisionFlags.Sides;
						if (hits.Exists(h => ReferenceEquals(h.collider, o))) continue;
						hits.Add(new ControllerColliderHit { collider = o, moveDirection = motion.normalized });
					}
					if (!pushed) break;
				}
			}
			transform.position = pos;
			float dt = Time.deltaTime;
			velocity = dt > 0 ? (pos - start) / dt : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			Physics.Triggers(new List<Collider> { this }, Physics.Live());
			return flags;
		}

		protected internal override void EngineFixedUpdate()
		{
			if (enabled) Physics.Triggers(new List<Collider> { this }, Physics.Live());
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// freezeRotation has no effect in this stub: bodies never rotate, and there is no angular
		/// velocity. Unlike Unity's Rigidbody, the stub also has no mass, drag or useGravity.
		/// </summary>
		public bool isKinematic, freezeRotation;

		// Forces act at once on a mass of 1.
		internal void AddForce(Vector3 force) { if (!isKinematic) velocity += force; }
		/// <summary>
		/// The position is ignored, so only the linear push of AddForce is applied. Unity's
		/// AddForceAtPosition also adds torque when the position is off the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
		// Pushes away from the explosion (its centre lowered by upwardsModifier), falling off linearly to zero at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 me = transform.position;
			Collider c = GetComponent<Collider>();
			float dist = Vector3.Distance(c != null ? c.ClosestPointOnBounds(explosionPosition) : me, explosionPosition);
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float scale = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
			Vector3 dir = (me - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			if (dir == Vector3.zero) dir = Vector3.up;
			AddForce(dir * (explosionForce * scale));
		}

		protected internal override void EngineFixedUpdate()
		{
			float dt = Time.deltaTime;
			List<Collider> all = Physics.Live(), mine = all.FindAll(c => ReferenceEquals(c.attachedRigidbody, this));
			if (!isKinematic && dt > 0)
			{
				// Gravity is added to every non-kinematic body. The stub has no useGravity switch,
				// unlike Unity, where a body with useGravity off falls freely only under other
				// forces.
				velocity += Physics.gravity * dt;
				Travel(velocity * dt, mine, all);
			}
			Physics.Triggers(mine, all);
		}

		// Solid parts: each non-trigger collider's core segment and radius (a box as a capsule along its longest axis),
		// or the bare point when the body has none.
		List<KeyValuePair<Component, Shape>> Parts(List<Collider> mine)
		{
			List<KeyValuePair<Component, Shape>> parts = new List<KeyValuePair<Component, Shape>>();
			foreach (Collider c in mine) if (!c.isTrigger) parts.Add(new KeyValuePair<Component, Shape>(c, c.World().Core()));
			if (parts.Count == 0 && mine.Count == 0) { Vector3 p = transform.position; parts.Add(new KeyValuePair<Component, Shape>(this, Shape.Capsule(p, p, 0))); }
			return parts;
		}

		bool Skip(Component part, Collider o)
		{
			if (o.isTrigger || ReferenceEquals(o.attachedRigidbody, this)) return true;
			int layer = part.gameObject.layer;
			return Physics.ignore[layer & 31, o.gameObject.layer & 31];
		}

		void Travel(Vector3 delta, List<Collider> mine, List<Collider> all)
		{
			List<KeyValuePair<Component, Shape>> parts = Parts(mine);
			if (parts.Count == 0) { transform.position += delta; return; }
			Vector3 start = transform.position, pos = start;
			float minR = 1e9f;
			foreach (var p in parts) minR = Math.Min(minR, Math.Max(p.Value.r, 0.05f));
			int n = Mathf.Clamp((int)Math.Ceiling(delta.magnitude / (minR * 0.5f)), 1, 100);
			Vector3 step = delta / n;
			bool stopped = false;
			for (int i = 0; i < n && !stopped; i++)
			{
				pos += step;
				foreach (var p in parts)
					foreach (Collider o in all)
					{
						if (Skip(p.Key, o)) continue;
						Vector3 nrm, pt, off = pos - start;
						float gap = Shape.Gap(p.Value.a + off, p.Value.b + off, p.Value.r, o.World(), out nrm, out pt);
						if (gap >= 0) continue;
						pos += nrm * -gap;
						// A collider the body was not already touching zeroes its whole velocity
						// and ends the rest of this step's travel. Unity would instead bounce or
						// slide the body according to its physics materials.
						if (!Physics.touching.Contains((p.Key, o))) { velocity = Vector3.zero; stopped = true; continue; }
						float vn = Vector3.Dot(velocity, nrm);
						if (vn < 0) velocity -= nrm * vn;
						if (nrm.y > 0.5f) { Vector3 tan = velocity - nrm * Vector3.Dot(velocity, nrm); velocity -= tan * Math.Min(1, 4 * Time.deltaTime); }
					}
			}
			transform.position = pos;
			// Contacts at the final place: new ones send OnCollisionEnter to both sides, ended ones are dropped.
			Vector3 moved = pos - start;
			List<Action> sends = new List<Action>();
			HashSet<(Component, Component)> now = new HashSet<(Component, Component)>(Physics.PairEq.It);
			foreach (var p in parts)
				foreach (Collider o in all)
				{
					if (Skip(p.Key, o)) continue;
					Vector3 nrm, pt;
					if (Shape.Gap(p.Value.a + moved, p.Value.b + moved, p.Value.r, o.World(), out nrm, out pt) > 0.002f) continue;
					now.Add((p.Key, o));
					if (!Physics.touching.Add((p.Key, o))) continue;
					Rigidbody orb = o.attachedRigidbody;
					// OnCollisionEnter receives null here, where Unity passes a Collision with
					// contact data. This stub never sends OnCollisionStay or OnCollisionExit, both
					// of which Unity sends.
					sends.Add(() => { Physics.Send(p.Key, this, "OnCollisionEnter", null); Physics.Send(o, orb, "OnCollisionEnter", null); });
				}
			Physics.touching.RemoveWhere(k => Physics.Dead(k.Item1) || Physics.Dead(k.Item2));
			Physics.touching.RemoveWhere(k => (parts.Exists(p => ReferenceEquals(p.Key, k.Item1)) || parts.Exists(p => ReferenceEquals(p.Key, k.Item2))) && !now.Contains(k));
			foreach (Action a in sends) a();
		}
	}

	public static class Physics
	{
		internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal const int DefaultRaycastLayers = ~4;
		internal static bool[,] ignore = new bool[32, 32];
		internal static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>(PairEq.It);
		internal static HashSet<(Component, Component)> inTrigger = new HashSet<(Component, Component)>(PairEq.It);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { Physics.ignore[layer1 & 31, layer2 & 31] = Physics.ignore[layer2 & 31, layer1 & 31] = ignore; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = Cast(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Colliders within radius of position, on any layer; ray casts and overlaps skip trigger colliders.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
			{
				if (c.isTrigger) continue;
				Vector3 n, p;
				if (Shape.Gap(position, position, radius, c.World(), out n, out p) <= 0) found.Add(c);
			}
			return found.ToArray();
		}

		// The nearest hit, if any; a ray starting inside a collider does not hit it.
		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits.ToArray();
			foreach (Collider c in Live())
			{
				// Trigger colliders are always skipped. In Unity, ray casts report triggers by
				// default, because Physics.queriesHitTriggers starts out true.
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger) continue;
				float t; Vector3 n;
				if (!c.World().Ray(origin, d, maxDistance, out t, out n)) continue;
				hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			if (hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
			return hits.ToArray();
		}

		internal static List<Collider> Live()
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in Engine.All<Collider>()) if (c.enabled) l.Add(c);
			return l;
		}
		internal static bool Collide(Collider a, Collider b) { return !ignore[a.gameObject.layer & 31, b.gameObject.layer & 31]; }
		internal static bool InTree(Transform t, Transform root) { for (; t != null; t = t.parent) if (ReferenceEquals(t, root)) return true; return false; }
		internal static bool Dead(Component c) { return c == null || !c.gameObject.IsLive || (c is Collider && !((Collider)c).enabled); }

		// To the collider's object, and to its rigidbody's object when that is another one.
		internal static void Send(Component c, Rigidbody rb, string message, object arg)
		{
			if (c == null) return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (rb != null && !ReferenceEquals(rb.gameObject, c.gameObject)) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// Trigger overlaps of a moving body's colliders (a rigidbody's or a controller): OnTriggerEnter to both sides once per entry.
		internal static void Triggers(List<Collider> mine, List<Collider> all)
		{
			inTrigger.RemoveWhere(k => Dead(k.Item1) || Dead(k.Item2));
			List<Action> sends = new List<Action>();
			foreach (Collider m in mine)
			{
				Shape ms = m.World();
				Rigidbody mrb = m.attachedRigidbody;
				foreach (Collider o in all)
				{
					if (mine.Contains(o) || !(m.isTrigger || o.isTrigger) || !Collide(m, o) || InTree(o.transform, m.transform) || InTree(m.transform, o.transform)) continue;
					Rigidbody orb = o.attachedRigidbody;
					if (mrb != null && ReferenceEquals(mrb, orb)) continue;
					bool over = Shape.Overlap(ms, o.World());
					// Only OnTriggerEnter is ever sent. A pair that stops overlapping is dropped
					// silently, while Unity sends OnTriggerExit when the overlap ends and
					// OnTriggerStay while it lasts.
					if (over && inTrigger.Add((m, o))) sends.Add(() => { Send(m, mrb, "OnTriggerEnter", o); Send(o, orb, "OnTriggerEnter", m); });
					else if (!over) inTrigger.Remove((m, o));
				}
			}
			foreach (Action a in sends) a();
		}

		// Unordered pair of components, compared by reference.
		internal class PairEq : IEqualityComparer<(Component, Component)>
		{
			public static readonly PairEq It = new PairEq();
			public bool Equals((Component, Component) a, (Component, Component) b)
			{ return (ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2)) || (ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1)); }
			public int GetHashCode((Component, Component) p) { return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2); }
		}
	}

	// A world-space convex shape: a capsule (segment a-b swept by radius r; a sphere when a == b) or an oriented box
	// (centre c, unit axes x/y/z, half extents h).
	internal struct Shape
	{
		public bool box;
		public Vector3 a, b; public float r;
		public Vector3 c, ax, ay, az, h;

		public static Shape Capsule(Vector3 a, Vector3 b, float r) { return new Shape { a = a, b = b, r = r, c = (a + b) * 0.5f }; }
		public static Shape Box(Vector3 c, Vector3 ax, Vector3 ay, Vector3 az, Vector3 h) { return new Shape { box = true, c = c, ax = ax, ay = ay, az = az, h = h, a = c, b = c }; }

		Vector3 Local(Vector3 p) { Vector3 d = p - c; return new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az)); }
		Vector3 FromLocal(Vector3 l) { return c + ax * l.x + ay * l.y + az * l.z; }
		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }

		public static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a; float len2 = Vector3.Dot(ab, ab);
			return len2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		// The point of the shape nearest to p (p itself when inside).
		public Vector3 Closest(Vector3 p)
		{
			if (box) { Vector3 l = Local(p); return FromLocal(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z))); }
			Vector3 s = OnSegment(a, b, p), d = p - s; float len = d.magnitude;
			return len <= r ? p : s + d * (r / len);
		}

		// For p inside: the way out and the distance to the surface.
		void Out(Vector3 p, out Vector3 n, out float depth)
		{
			if (box)
			{
				Vector3 l = Local(p); int best = 0; depth = float.MaxValue;
				for (int i = 0; i < 3; i++) { float dd = Get(h, i) - Math.Abs(Get(l, i)); if (dd < depth) { depth = dd; best = i; } }
				n = Axis(best) * (Get(l, best) < 0 ? -1 : 1);
				return;
			}
			Vector3 d = p - OnSegment(a, b, p); float len = d.magnitude;
			n = len > 1e-6f ? d / len : Vector3.up; depth = r - len;
		}

		// Signed gap between the capsule (sa-sb, radius sr) and shape o: negative when they overlap. normal points from o
		// towards the capsule (moving the capsule by normal * -gap separates them); point is on o's surface.
		public static float Gap(Vector3 sa, Vector3 sb, float sr, Shape o, out Vector3 normal, out Vector3 point)
		{
			Vector3 s = OnSegment(sa, sb, o.c);
			for (int i = 0; i < 8; i++) { Vector3 s2 = OnSegment(sa, sb, o.Closest(s)); bool done = (s2 - s).sqrMagnitude < 1e-12f; s = s2; if (done) break; }
			Vector3 q = o.Closest(s), d = s - q; float len = d.magnitude;
			if (len > 1e-5f) { normal = d / len; point = q; return len - sr; }
			float depth; o.Out(s, out normal, out depth);
			point = s + normal * depth;
			return -(depth + sr);
		}

		public static bool Overlap(Shape x, Shape y)
		{
			Vector3 n, p;
			if (!x.box) return Gap(x.a, x.b, x.r, y, out n, out p) <= 0;
			if (!y.box) return Gap(y.a, y.b, y.r, x, out n, out p) <= 0;
			// Separating axes of two oriented boxes.
			List<Vector3> axes = new List<Vector3> { x.ax, x.ay, x.az, y.ax, y.ay, y.az };
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) { Vector3 cr = Vector3.Cross(x.Axis(i), y.Axis(j)); if (cr.sqrMagnitude > 1e-6f) axes.Add(cr.normalized); }
			foreach (Vector3 L in axes)
			{
				float rx = 0, ry = 0;
				for (int i = 0; i < 3; i++) { rx += Get(x.h, i) * Math.Abs(Vector3.Dot(x.Axis(i), L)); ry += Get(y.h, i) * Math.Abs(Vector3.Dot(y.Axis(i), L)); }
				if (Math.Abs(Vector3.Dot(y.c - x.c, L)) > rx + ry) return false;
			}
			return true;
		}

		// A moving solid as a capsule: itself, or a box as a capsule along its longest axis with its smallest half extent.
		public Shape Core()
		{
			if (!box) return this;
			int lo = 0, hi = 0;
			for (int i = 1; i < 3; i++) { if (Get(h, i) < Get(h, lo)) lo = i; if (Get(h, i) > Get(h, hi)) hi = i; }
			float rr = Get(h, lo), half = Get(h, hi) - rr;
			return Capsule(c - Axis(hi) * half, c + Axis(hi) * half, rr);
		}

		public void Bounds(out Vector3 lo, out Vector3 hi)
		{
			Vector3 e;
			if (box) e = new Vector3(Ext(0), Ext(1), Ext(2));
			else { e = new Vector3(r, r, r); Vector3 half = (b - a) * 0.5f; e += new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)); }
			lo = c - e; hi = c + e;
		}
		float Ext(int w) { float s = 0; for (int i = 0; i < 3; i++) s += Get(h, i) * Math.Abs(Get(Axis(i), w)); return s; }

		// First entry of the ray (unit dir d) within max; false when it misses or starts inside.
		public bool Ray(Vector3 o, Vector3 d, float max, out float t, out Vector3 n)
		{
			t = 0; n = Vector3.zero;
			if (box)
			{
				Vector3 lo = Local(o), ld = new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az));
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 1;
				for (int i = 0; i < 3; i++)
				{
					float oi = Get(lo, i), di = Get(ld, i), hi = Get(h, i);
					if (Math.Abs(di) < 1e-9f) { if (Math.Abs(oi) > hi) return false; continue; }
					float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
					if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); axis = i; sign = di > 0 ? -1 : 1; }
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					if (tmin > tmax) return false;
				}
				if (axis < 0 || tmin < 0 || tmin > max) return false;
				t = tmin; n = Axis(axis) * sign;
				return true;
			}
			if ((o - OnSegment(a, b, o)).sqrMagnitude <= r * r) return false;
			bool got = false; t = float.PositiveInfinity;
			float ts; Vector3 ns;
			if (Sphere(o, d, a, r, out ts, out ns) && ts < t) { t = ts; n = ns; got = true; }
			if (Sphere(o, d, b, r, out ts, out ns) && ts < t) { t = ts; n = ns; got = true; }
			Vector3 ab = b - a; float len = ab.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = ab / len, od = o - a, dp = d - u * Vector3.Dot(d, u), op = od - u * Vector3.Dot(od, u);
				float A = Vector3.Dot(dp, dp), B = Vector3.Dot(op, dp), C = Vector3.Dot(op, op) - r * r, disc = B * B - A * C;
				if (A > 1e-9f && disc >= 0)
				{
					float tc = (-B - (float)Math.Sqrt(disc)) / A, y = Vector3.Dot(od + d * tc, u);
					if (tc >= 0 && y >= 0 && y <= len && tc < t) { t = tc; n = (op + dp * tc) / r; got = true; }
				}
			}
			return got && t <= max;
		}

		static bool Sphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
		{
			t = 0; n = Vector3.zero;
			Vector3 m = o - c; float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r, disc = b * b - cc;
			if (cc <= 0 || b > 0 || disc < 0) return false;
			t = -b - (float)Math.Sqrt(disc);
			n = r > 0 ? (o + d * t - c) / r : -d;
			return true;
		}
	}
}
