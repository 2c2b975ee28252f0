// Stand-in for the Unity engine: 2D physics with axis-aligned boxes (bodies, casts, triggers, layer ignoring).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic }

	public class Collider2D : Behaviour
	{
		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public Rigidbody2D attachedRigidbody => go.GetComponentInParent<Rigidbody2D>();

		internal virtual Vector2 Size => Vector2.zero;

		// The box in the world: centre at the object's position plus the scaled offset, half size |lossyScale| × size / 2.
		internal void Box(out Vector2 c, out Vector2 h)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			c = new Vector2(p.x + m_Offset.x * s.x, p.y + m_Offset.y * s.y);
			h = new Vector2(Math.Abs(s.x) * Size.x / 2, Math.Abs(s.y) * Size.y / 2);
		}

		internal bool Usable => !destroyed && m_Enabled && go.Live && go.activeInHierarchy;
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }
		internal override Vector2 Size => m_Size;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public class Rigidbody2D : Component
	{
		[SerializeField] RigidbodyType2D m_BodyType;
		[SerializeField] float m_GravityScale = 1f;
		[SerializeField] Vector2 m_Velocity;

		public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>
		/// Mass is not modelled, so this matches Unity's default ForceMode2D.Force on a body of
		/// mass 1; Unity divides the force by the body's mass.
		/// </summary>
		public void AddForce(Vector2 force) => m_Velocity += force * Time.fixedDeltaTime;

		internal void Integrate(float dt)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic || !go.activeInHierarchy) return;
			m_Velocity += Physics2D.gravity * m_GravityScale * dt;
			// The body moves straight through solid colliders with no collision response, unlike
			// Unity, where solid colliders stop a dynamic body.
			position += m_Velocity * dt;
		}

		// Sweeps this body's solid boxes along direction and reports the solid boxes of others they would touch within distance.
		public int Cast(Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity)
		{
			if (results == null || results.Length == 0 || direction.sqrMagnitude == 0 || !go.Live) return 0;
			Vector2 d = direction.normalized * (float.IsInfinity(distance) ? 1e6f : distance);
			var mine = new List<Collider2D>();
			foreach (var c in Engine.colliders) if (c.Usable && !c.isTrigger && c.attachedRigidbody == this) mine.Add(c);
			var best = new Dictionary<Collider2D, RaycastHit2D>(ReferenceEqualityComparer.Instance);
			foreach (var a in mine)
			{
				a.Box(out Vector2 ac, out Vector2 ah);
				foreach (var b in Engine.colliders)
				{
					if (!b.Usable || b.isTrigger || b.attachedRigidbody == this || Physics2D.GetIgnoreLayerCollision(go.layer, b.go.layer)) continue;
					b.Box(out Vector2 bc, out Vector2 bh);
					if (Sweep(ac, ah, bc, bh, d, out float t, out Vector2 n) && (!best.TryGetValue(b, out var old) || old.fraction > t))
					{
						Vector2 m = ac + d * t;
						Vector2 p = new Vector2(n.x != 0 ? m.x - n.x * ah.x : Mathf.Clamp(m.x, bc.x - bh.x, bc.x + bh.x),
							n.y != 0 ? m.y - n.y * ah.y : Mathf.Clamp(m.y, bc.y - bh.y, bc.y + bh.y));
						best[b] = new RaycastHit2D { collider = b, distance = t * d.magnitude, fraction = t, normal = n, point = p };
					}
				}
			}
			var hits = new List<RaycastHit2D>(best.Values);
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++) results[i] = hits[i];
			return count;
		}

		// Time (0..1 of d) at which box a moving by d first touches box b, and the normal of that contact.
		static bool Sweep(Vector2 ac, Vector2 ah, Vector2 bc, Vector2 bh, Vector2 d, out float t, out Vector2 n)
		{
			const float eps = 1e-5f;
			t = 0; n = Vector2.zero;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			for (int k = 0; k < 2; k++)
			{
				float dk = k == 0 ? d.x : d.y, lo = (k == 0 ? bc.x - bh.x - ah.x - ac.x : bc.y - bh.y - ah.y - ac.y);
				float hi = lo + 2 * (k == 0 ? bh.x + ah.x : bh.y + ah.y);
				if (Math.Abs(dk) < 1e-9f) { if (!(lo < -eps && hi > eps)) return false; continue; }
				float t1 = lo / dk, t2 = hi / dk;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > enter) { enter = t1; axis = k; }
				exit = Math.Min(exit, t2);
			}
			if (axis < 0 || enter > exit || enter > 1 || exit <= 0) return false;
			float dir = axis == 0 ? d.x : d.y;
			if (enter < 0)
			{
				// Already overlapping: a hit at 0 only when moving towards the other box's centre.
				float toward = axis == 0 ? bc.x - ac.x : bc.y - ac.y;
				if (dir * toward <= 0) return false;
				enter = 0;
			}
			t = enter;
			n = axis == 0 ? new Vector2(-Math.Sign(dir), 0) : new Vector2(0, -Math.Sign(dir));
			return true;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly bool[,] ignored = new bool[32, 32];
		static readonly Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored[layer1 & 31, layer2 & 31];

		internal static void ResetState()
		{
			gravity = new Vector2(0, -9.81f);
			Array.Clear(ignored, 0, ignored.Length);
			touching.Clear();
		}

		// One physics step: dynamic bodies move, then trigger pairs get Enter / Stay / Exit.
		internal static void Step(float dt)
		{
			foreach (var body in Engine.bodies.ToArray()) if (!body.destroyed && body.go.Live) body.Integrate(dt);
			var cols = new List<Collider2D>();
			foreach (var c in Engine.colliders) if (c.Usable) cols.Add(c);
			int n = cols.Count;
			var bodyOf = new Rigidbody2D[n];
			var center = new Vector2[n];
			var half = new Vector2[n];
			for (int i = 0; i < n; i++) { bodyOf[i] = cols[i].attachedRigidbody; cols[i].Box(out center[i], out half[i]); }
			var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					// Pairs in which both colliders are solid are skipped, so OnCollisionEnter2D,
					// Stay and Exit are never sent, unlike Unity; only trigger messages come from
					// this step.
					if (!a.isTrigger && !b.isTrigger || bodyOf[i] is null && bodyOf[j] is null || ReferenceEquals(bodyOf[i], bodyOf[j])) continue;
					if (Math.Abs(center[i].x - center[j].x) >= half[i].x + half[j].x || Math.Abs(center[i].y - center[j].y) >= half[i].y + half[j].y) continue;
					if (ignored[a.go.layer & 31, b.go.layer & 31]) continue;
					now[(Math.Min(a.m_InstanceID, b.m_InstanceID), Math.Max(a.m_InstanceID, b.m_InstanceID))] = (a, b);
				}
			foreach (var p in now)
			{
				string msg = touching.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Send(p.Value.Item1, p.Value.Item2, msg, true);
				Send(p.Value.Item2, p.Value.Item1, msg, true);
			}
			foreach (var p in touching)
				if (!now.ContainsKey(p.Key))
				{
					Send(p.Value.Item1, p.Value.Item2, "OnTriggerExit2D", false);
					Send(p.Value.Item2, p.Value.Item1, "OnTriggerExit2D", false);
				}
			touching.Clear();
			foreach (var p in now) touching[p.Key] = p.Value;
		}

		static void Send(Collider2D to, Collider2D other, string msg, bool both)
		{
			if (both ? !to.Usable || !other.Usable : to.destroyed || !to.go.Live || !to.go.activeInHierarchy) return;
			var args = new object[] { other };
			foreach (var c in to.go.comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && b.awoken) Engine.Send(b, msg, args);
		}
	}
}
