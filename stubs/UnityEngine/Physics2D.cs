// Stand-in for Unity's 2D physics: Rigidbody2D, box and circle colliders, Collision2D, raycasts and
// overlap queries. Each fixed step moves the bodies, pushes dynamic bodies out of solid colliders
// (axis-aligned boxes and circles) and sends the OnTrigger*2D / OnCollision*2D messages.
// Also the 3D Collider that a script reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public sealed class Rigidbody2D : Component
	{
		static Rigidbody2D() => Physics2D.Init();
		internal Vector2 m_Force;
		internal Vector2? m_MovePosition;

		public RigidbodyType2D bodyType { get; set; }
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public bool simulated { get; set; } = true;
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else m_Force += force;
		}
		public void MovePosition(Vector2 p) => m_MovePosition = p;
	}

	public class Collider2D : Behaviour
	{
		static Collider2D() => Physics2D.Init();
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
		public Bounds bounds { get { var s = Physics2D.ShapeOf(this); return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), s.half * 2); } }
	}

	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
	}

	/// <summary>What one side of a contact receives: the other collider, its body and the contact.</summary>
	public class Collision2D
	{
		internal ContactPoint2D m_Contact;
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody => collider.attachedRigidbody;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
		public Transform transform => gameObject.transform;
		public Vector2 relativeVelocity { get; internal set; }
		public ContactPoint2D[] contacts => new[] { m_Contact };
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody2D rigidbody => collider?.attachedRigidbody;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;

		internal struct Shape { public bool circle; public Vector2 c, half; public float r; }
		class Pair { public Collider2D a, b; public bool trigger; public Vector2 point, normal, va, vb; }
		const float Skin = 1e-4f;
		static Dictionary<(int, int, bool), Pair> s_Pairs = new Dictionary<(int, int, bool), Pair>();

		static Physics2D()
		{
			EngineLoop.OnPhysicsStep(Step);
			EngineLoop.OnReset(() => { s_Pairs.Clear(); gravity = new Vector2(0, -9.81f); queriesHitTriggers = true; });
		}
		internal static void Init() { }

		// Shapes ------------------------------------------------------------------------------

		internal static Shape ShapeOf(Collider2D col)
		{
			Transform t = col.transform;
			Vector3 s = t.lossyScale;
			// The transform's rotation is ignored here. A box stays axis-aligned and the offset is
			// scaled but not rotated, whereas Unity turns both with the object.
			Vector2 c = t.position + Vector3.Scale(s, col.offset);
			if (col is CircleCollider2D cc)
			{
				float r = cc.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Shape { circle = true, c = c, r = r, half = new Vector2(r, r) };
			}
			Vector2 size = col is BoxCollider2D b ? b.size : Vector2.one;
			return new Shape { c = c, half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2) };
		}

		/// <summary>Whether a and b overlap; normal points from b towards a, depth is how far to push a out along it.</summary>
		static bool Overlap(Shape a, Shape b, out Vector2 normal, out float depth, out Vector2 point)
		{
			normal = Vector2.up; depth = 0; point = a.c;
			if (a.circle && b.circle)
			{
				Vector2 d = a.c - b.c;
				float dist = d.magnitude;
				depth = a.r + b.r - dist;
				if (dist > 1e-6f) normal = d / dist;
				point = b.c + normal * b.r;
				return depth > -Skin;
			}
			if (a.circle != b.circle)
			{
				Shape circle = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 q = new Vector2(Mathf.Clamp(circle.c.x, box.c.x - box.half.x, box.c.x + box.half.x), Mathf.Clamp(circle.c.y, box.c.y - box.half.y, box.c.y + box.half.y));
				Vector2 d = circle.c - q;
				float dist = d.magnitude;
				if (dist > 1e-6f)
				{
					depth = circle.r - dist;
					normal = a.circle ? d / dist : -d / dist;
					point = q;
					return depth > -Skin;
				}
			}
			float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
			float px = a.half.x + b.half.x - Math.Abs(dx), py = a.half.y + b.half.y - Math.Abs(dy);
			if (px <= -Skin || py <= -Skin) return false;
			if (px < py) { depth = px; normal = new Vector2(dx < 0 ? -1 : 1, 0); }
			else { depth = py; normal = new Vector2(0, dy < 0 ? -1 : 1); }
			point = new Vector2((Math.Max(a.c.x - a.half.x, b.c.x - b.half.x) + Math.Min(a.c.x + a.half.x, b.c.x + b.half.x)) / 2,
				(Math.Max(a.c.y - a.half.y, b.c.y - b.half.y) + Math.Min(a.c.y + a.half.y, b.c.y + b.half.y)) / 2);
			return true;
		}

		static List<Collider2D> Colliders(int layerMask)
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components)
					if (c is Collider2D col && col.enabled && !col.m_Destroyed)
					{
						Rigidbody2D rb = col.attachedRigidbody;
						if (rb == null || rb.simulated) list.Add(col);
					}
			}
			return list;
		}

		// Simulation ----------------------------------------------------------------------------

		static void Step(float dt)
		{
			var bodies = new List<Rigidbody2D>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components) if (c is Rigidbody2D rb && rb.simulated && !rb.m_Destroyed) bodies.Add(rb);
			foreach (Rigidbody2D rb in bodies) Move(rb, dt);

			// Every pair is tested whatever its layers, unlike Unity, which skips pairs that its
			// layer collision matrix disables.
			var cols = Colliders(AllLayers);
			var body = cols.Select(c => c.attachedRigidbody).ToArray();
			var shapes = cols.Select(ShapeOf).ToArray();
			var now = new Dictionary<(int, int, bool), Pair>();
			// Sweep along x: only colliders whose x ranges meet are tested.
			int[] order = Enumerable.Range(0, cols.Count).OrderBy(k => shapes[k].c.x - shapes[k].half.x).ToArray();
			for (int oi = 0; oi < order.Length; oi++)
				for (int oj = oi + 1, i = order[oi]; oj < order.Length; oj++)
				{
					int j = order[oj];
					if (shapes[j].c.x - shapes[j].half.x > shapes[i].c.x + shapes[i].half.x + Skin) break;
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = body[i], rb = body[j];
					if (ReferenceEquals(ra, rb)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && ra.bodyType == RigidbodyType2D.Dynamic, dynB = rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
					if (!trigger && !dynA && !dynB) continue;
					if (!Overlap(shapes[i], shapes[j], out Vector2 n, out float depth, out Vector2 point)) continue;
					var p = new Pair { a = a, b = b, trigger = trigger, point = point, normal = n, va = ra?.velocity ?? Vector2.zero, vb = rb?.velocity ?? Vector2.zero };
					if (a.m_InstanceID > b.m_InstanceID) { (p.a, p.b, p.va, p.vb, p.normal) = (b, a, p.vb, p.va, -n); }
					now[(p.a.m_InstanceID, p.b.m_InstanceID, trigger)] = p;
					if (!trigger)
					{
						// Depth is split evenly between two dynamic bodies whatever their masses,
						// while Unity's solver weighs mass.
						float share = dynA && dynB ? 0.5f : 1f;
						if (dynA) Resolve(ra, n, depth * share, cols, body, shapes);
						if (dynB) Resolve(rb, -n, depth * share, cols, body, shapes);
					}
				}

			var before = s_Pairs;
			s_Pairs = now;
			foreach (var kv in now)
			{
				Pair p = kv.Value;
				string when = before.ContainsKey(kv.Key) ? "Stay" : "Enter";
				Notify(p, p.trigger ? "OnTrigger" + when + "2D" : "OnCollision" + when + "2D");
			}
			foreach (var kv in before)
				if (!now.ContainsKey(kv.Key) && !kv.Value.a.m_Destroyed && !kv.Value.b.m_Destroyed)
					Notify(kv.Value, kv.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
		}

		static void Move(Rigidbody2D rb, float dt)
		{
			if (rb.m_MovePosition.HasValue) { rb.position = rb.m_MovePosition.Value; rb.m_MovePosition = null; }
			if (rb.bodyType == RigidbodyType2D.Static) { rb.m_Force = Vector2.zero; return; }
			if (rb.bodyType == RigidbodyType2D.Dynamic)
			{
				Vector2 v = rb.velocity + (gravity * rb.gravityScale + rb.m_Force / rb.mass) * dt;
				rb.velocity = v * (1f / (1f + rb.drag * dt));
				rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
			}
			rb.m_Force = Vector2.zero;
			if (rb.velocity != Vector2.zero) rb.position += rb.velocity * dt;
			if (rb.angularVelocity != 0) rb.rotation += rb.angularVelocity * dt;
		}

		static void Resolve(Rigidbody2D rb, Vector2 n, float depth, List<Collider2D> cols, Rigidbody2D[] body, Shape[] shapes)
		{
			if (depth > 0)
			{
				rb.position += n * depth;
				for (int i = 0; i < cols.Count; i++) if (body[i] == rb) shapes[i] = ShapeOf(cols[i]);
			}
			float into = Vector2.Dot(rb.velocity, n);
			// Only the velocity into the surface is removed. No friction or bounce is applied and
			// no momentum passes to the other body, unlike Unity, whose default material has
			// friction.
			if (into < 0) rb.velocity -= n * into;
		}

		static void Notify(Pair p, string message)
		{
			if (p.trigger) { Send(p.a, message, p.b); Send(p.b, message, p.a); return; }
			// Each side gets a single contact point, whereas Unity can report two points for a box
			// contact.
			Send(p.a, message, new Collision2D { collider = p.b, otherCollider = p.a, relativeVelocity = p.va - p.vb,
				m_Contact = new ContactPoint2D { point = p.point, normal = p.normal, collider = p.b, otherCollider = p.a } });
			Send(p.b, message, new Collision2D { collider = p.a, otherCollider = p.b, relativeVelocity = p.vb - p.va,
				m_Contact = new ContactPoint2D { point = p.point, normal = -p.normal, collider = p.a, otherCollider = p.b } });
		}

		static void Send(Collider2D self, string message, object arg)
		{
			GameObject go = self.gameObject;
			SendTo(go, message, arg);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go) SendTo(rb.gameObject, message, arg);
		}

		static void SendTo(GameObject go, string message, object arg)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) Messages.Send(mb, message, arg, true);
		}

		// Queries -------------------------------------------------------------------------------

		static IEnumerable<Collider2D> Queryable(int layerMask) => Colliders(layerMask).Where(c => queriesHitTriggers || !c.isTrigger);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			var best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (Collider2D col in Queryable(layerMask))
				if (RayHit(ShapeOf(col), origin, d, out float t, out Vector2 n) && t <= distance && t < bestT)
				{
					bestT = t;
					best = new RaycastHit2D { collider = col, point = origin + d * t, normal = n, distance = t, fraction = float.IsInfinity(distance) ? 0 : t / distance };
				}
			return best;
		}

		static bool RayHit(Shape s, Vector2 o, Vector2 d, out float t, out Vector2 n)
		{
			t = 0; n = -d;
			if (s.circle)
			{
				Vector2 m = o - s.c;
				float c = Vector2.Dot(m, m) - s.r * s.r;
				if (c <= 0) return true;
				float b = Vector2.Dot(m, d), disc = b * b - c;
				if (b > 0 || disc < 0) return false;
				t = -b - (float)Math.Sqrt(disc);
				n = (o + d * t - s.c).normalized;
				return true;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				float lo = s.c[i] - s.half[i], hi = s.c[i] + s.half[i];
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tmin) { tmin = t1; n = i == 0 ? new Vector2(-Math.Sign(d.x), 0) : new Vector2(0, -Math.Sign(d.y)); }
				tmax = Math.Min(tmax, t2);
			}
			if (tmax < 0 || tmin > tmax) return false;
			if (tmin < 0) { n = -d; tmin = 0; }
			t = tmin;
			return true;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var probe = new Shape { circle = true, c = point, r = radius, half = new Vector2(radius, radius) };
			return Queryable(layerMask).Where(col => Overlap(ShapeOf(col), probe, out _, out float depth, out _) && depth > 0).ToArray();
		}
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			var all = OverlapCircleAll(point, radius, layerMask);
			int n = Math.Min(all.Length, results.Length);
			Array.Copy(all, results, n);
			return n;
		}
	}

	/// <summary>The 3D collider; this stand-in has no 3D physics, only a unit-cube bounds at the object.</summary>
	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
}
