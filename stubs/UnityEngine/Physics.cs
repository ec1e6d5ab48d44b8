// Stand-in for the Unity engine's physics: casts against sphere and box colliders, triggers, simple rigidbodies (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Impulse and VelocityChange exist here with Unity's values; Unity's ForceMode also has
	/// Force and Acceleration.
	/// </summary>
	public enum ForceMode { Impulse = 1, VelocityChange = 2 }

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return m_Collider; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	// Nothing moves a controller here: it stands still.
	public class CharacterController : Collider
	{
		public Vector3 velocity { get; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f;
		public bool useGravity = true;

		// A mass of 1 and a top spin of 7 radians a second, as Unity's defaults: an impulse and a
		// velocity change both add the force as it is.
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddRelativeTorque(Vector3 torque) { angularVelocity = Vector3.ClampMagnitude(angularVelocity + transform.TransformDirection(torque) * Time.fixedDeltaTime, 7f); }

		internal void Integrate(float dt)
		{
			if (useGravity) velocity.y -= 9.81f * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 1e-12f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		static Dictionary<long, Collider[]> s_pairs = new Dictionary<long, Collider[]>();

		internal static void Reset() { s_pairs.Clear(); }

		/// <summary>
		/// Only sphere and box colliders are gathered, so casts and triggers never see a
		/// CharacterController or any other collider kind, which Unity's queries would include.
		/// </summary>
		static List<Collider> Colliders(int mask)
		{
			List<Collider> r = new List<Collider>();
			foreach (GameObject g in EngineHost.s_objects)
			{
				if (!g.activeInHierarchy || ((1 << g.layer) & mask) == 0) continue;
				foreach (Component c in g.m_components)
				{
					Collider col = c as Collider;
					if (col != null && !col.m_destroyed && col.enabled && (col is SphereCollider || col is BoxCollider)) r.Add(col);
				}
			}
			return r;
		}

		static float Radius(SphereCollider s)
		{
			Vector3 l = s.transform.lossyScale;
			return s.radius * Mathf.Max(Mathf.Abs(l.x), Mathf.Max(Mathf.Abs(l.y), Mathf.Abs(l.z)));
		}

		// Distance along dir (normalized) at which a sphere of radius r moving from origin touches c;
		// false when it misses or already overlaps it at the start.
		internal static bool Cast(Collider c, Vector3 origin, Vector3 dir, float r, out float dist, out Vector3 normal)
		{
			dist = 0f; normal = Vector3.zero;
			dir = dir.normalized;
			if (c is SphereCollider s)
			{
				Vector3 center = s.transform.TransformPoint(s.center);
				float rad = Radius(s) + r;
				Vector3 oc = origin - center;
				float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - rad * rad;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f || b > 0f) return false;
				dist = -b - Mathf.Sqrt(disc);
				normal = (origin + dir * dist - center).normalized;
				return true;
			}
			BoxCollider box = c as BoxCollider;
			if (box == null) return false;
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(origin) - box.center;
			Vector3 d = t.InverseTransformPoint(origin + dir) - t.InverseTransformPoint(origin);
			Vector3 sc = t.lossyScale, half = box.size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float h = Mathf.Abs(half[i]) + (sc[i] != 0f ? r / Mathf.Abs(sc[i]) : 0f);
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < -h || o[i] > h) return false;
					continue;
				}
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
				if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0f ? -1f : 1f; }
				if (far < tmax) tmax = far;
			}
			if (tmin > tmax || tmax < 0f || tmin <= 0f || axis < 0) return false;
			dist = tmin;
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			normal = t.TransformDirection(ln).normalized;
			return true;
		}

		static List<RaycastHit> CastAll(Vector3 origin, Vector3 dir, float r, float maxDistance, int mask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(mask))
			{
				float d; Vector3 n;
				if (!Cast(c, origin, dir, r, out d, out n) || d > maxDistance) continue;
				Vector3 at = origin + dir.normalized * d;
				hits.Add(new RaycastHit { m_Collider = c, distance = d, point = at - n * r });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>
		/// Hits come back sorted nearest first here; Unity's RaycastAll gives them in no set order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask = DefaultRaycastLayers)
		{
			return CastAll(origin, direction, 0f, distance, layerMask).ToArray();
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return First(CastAll(origin, direction, radius, distance, layerMask), out hitInfo);
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return CastAll(origin, direction, radius, distance, layerMask).ToArray();
		}

		// World distance from a point to a collider's surface (0 inside).
		static float Distance(Collider c, Vector3 p)
		{
			if (c is SphereCollider s) return Mathf.Max(0f, (p - s.transform.TransformPoint(s.center)).magnitude - Radius(s));
			BoxCollider b = (BoxCollider)c;
			Vector3 l = b.transform.InverseTransformPoint(p) - b.center, h = b.size * 0.5f;
			Vector3 q = new Vector3(Mathf.Clamp(l.x, -Mathf.Abs(h.x), Mathf.Abs(h.x)), Mathf.Clamp(l.y, -Mathf.Abs(h.y), Mathf.Abs(h.y)), Mathf.Clamp(l.z, -Mathf.Abs(h.z), Mathf.Abs(h.z)));
			return (b.transform.TransformPoint(q + b.center) - p).magnitude;
		}

		// World corners' box of a box collider, as min and max.
		static Vector3[] WorldBox(BoxCollider b)
		{
			Vector3 h = b.size * 0.5f, min = Vector3.one * float.MaxValue, max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = b.transform.TransformPoint(b.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
			return new[] { min, max };
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa) return Distance(b, sa.transform.TransformPoint(sa.center)) <= Radius(sa);
			if (b is SphereCollider sb) return Distance(a, sb.transform.TransformPoint(sb.center)) <= Radius(sb);
			Vector3[] p = WorldBox((BoxCollider)a), q = WorldBox((BoxCollider)b);
			return p[0].x <= q[1].x && p[1].x >= q[0].x && p[0].y <= q[1].y && p[1].y >= q[0].y && p[0].z <= q[1].z && p[1].z >= q[0].z;
		}

		/// <summary>
		/// Bodies only move by their velocity and spin and pass through colliders; Unity would stop
		/// them at colliders and push them apart.
		/// </summary>
		internal static void Integrate(float dt)
		{
			foreach (GameObject g in EngineHost.s_objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray()) if (c is Rigidbody rb && !rb.m_destroyed) rb.Integrate(dt);
			}
		}

		// OnTriggerEnter on a first overlap, OnTriggerStay while it lasts, OnTriggerExit when it ends;
		// a pair counts when either collider is a trigger.
		internal static void Triggers()
		{
			List<Collider> all = Colliders(AllLayers);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger) || !Overlap(a, b)) continue;
					long key = a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id;
					now[key] = new[] { a, b };
				}
			Dictionary<long, Collider[]> before = s_pairs;
			s_pairs = now;
			foreach (KeyValuePair<long, Collider[]> p in now) Send(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<long, Collider[]> p in before)
			{
				if (!now.ContainsKey(p.Key) && p.Value[0] != null && p.Value[1] != null) Send(p.Value, "OnTriggerExit");
			}
		}

		static void Send(Collider[] p, string msg)
		{
			if (p[0] != null && p[1] != null) EngineHost.SendTo(p[0].gameObject, msg, p[1]);
			if (p[0] != null && p[1] != null) EngineHost.SendTo(p[1].gameObject, msg, p[0]);
		}
	}
}
