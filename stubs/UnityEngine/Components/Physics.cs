// Stand-in for Unity's physics (Unity engine): colliders as simple shapes (boxes as world-aligned boxes; spheres and capsules as capsules), overlap and ray queries against them, and trigger enter/exit messages each frame; nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;

		public Vector3 normal;

		public float distance;

		public Collider collider;
	}

	public class Collider : Component
	{
		static readonly List<Collider> all = new List<Collider>();

		bool enabledFlag = true;

		public bool isTrigger;

		public Collider()
		{
			all.Add(this);
			PhysicsStep.Hook();
		}

		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}

		/// <summary>The world-space box around the collider.</summary>
		public Bounds bounds
		{
			get
			{
				if (owner == null)
				{
					return new Bounds();
				}
				Vector3 a, b;
				float r;
				if (Capsule(out a, out b, out r))
				{
					Bounds box = new Bounds(a, Vector3.zero);
					box.Encapsulate(b);
					box.Expand(2f * r);
					return box;
				}
				return LocalBoxToWorld(transform, BoxCenter(), BoxSize());
			}
		}

		internal bool IsLive
		{
			get { return !destroyed && enabledFlag && owner != null && !owner.isAsset && owner.activeInHierarchy; }
		}

		internal static List<Collider> Live()
		{
			all.RemoveAll(c => c.destroyed);
			return all.Where(c => c.IsLive).ToList();
		}

		/// <summary>Round shapes: the world segment between the centers of the end caps, and the
		/// radius (a sphere has both ends at its center). Otherwise the collider is a box.</summary>
		internal virtual bool Capsule(out Vector3 a, out Vector3 b, out float radius)
		{
			a = b = Vector3.zero;
			radius = 0f;
			return false;
		}

		internal virtual Vector3 BoxCenter()
		{
			return Vector3.zero;
		}

		internal virtual Vector3 BoxSize()
		{
			return Vector3.one;
		}

		/// <summary>A capsule along the given local axis (0 x, 1 y, 2 z), scaled as Unity does:
		/// the height by that axis, the radius by the largest of the other two.</summary>
		internal bool CapsuleAlong(Vector3 center, float radius, float height, int direction, out Vector3 a, out Vector3 b, out float worldRadius)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float axisScale = Mathf.Abs(s[direction]);
			float radialScale = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (i != direction)
				{
					radialScale = Mathf.Max(radialScale, Mathf.Abs(s[i]));
				}
			}
			worldRadius = radius * radialScale;
			float half = Mathf.Max(0f, height * axisScale * 0.5f - worldRadius);
			Vector3 axis = Vector3.zero;
			axis[direction] = 1f;
			axis = t.rotation * axis;
			Vector3 c = t.TransformPoint(center);
			a = c - axis * half;
			b = c + axis * half;
			return true;
		}

		/// <summary>The world-aligned box around a local box, turned and scaled by the transform.</summary>
		internal static Bounds LocalBoxToWorld(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 worldCenter = t.TransformPoint(center);
			Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion q = t.rotation;
			Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
			Vector3 extents = new Vector3(
				Mathf.Abs(ax.x * half.x) + Mathf.Abs(ay.x * half.y) + Mathf.Abs(az.x * half.z),
				Mathf.Abs(ax.y * half.x) + Mathf.Abs(ay.y * half.y) + Mathf.Abs(az.y * half.z),
				Mathf.Abs(ax.z * half.x) + Mathf.Abs(ay.z * half.y) + Mathf.Abs(az.z * half.z));
			return new Bounds(worldCenter, extents * 2f);
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a1, b1, a2, b2;
			float r1, r2;
			bool round1 = Capsule(out a1, out b1, out r1), round2 = other.Capsule(out a2, out b2, out r2);
			if (round1 && round2)
			{
				Vector3 p, q;
				ClosestPoints(a1, b1, a2, b2, out p, out q);
				return (p - q).sqrMagnitude <= (r1 + r2) * (r1 + r2);
			}
			if (round1)
			{
				return SegmentBoxDistance(a1, b1, other.bounds) <= r1;
			}
			if (round2)
			{
				return SegmentBoxDistance(a2, b2, bounds) <= r2;
			}
			return bounds.Intersects(other.bounds);
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			return len2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
		}

		/// <summary>The closest points of two segments (Ericson, Real-Time Collision Detection 5.1.9).</summary>
		static void ClosestPoints(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
			float s, t;
			if (a < 1e-12f && e < 1e-12f)
			{
				s = t = 0f;
			}
			else if (a < 1e-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2);
					float denom = a * e - b * b;
					s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		/// <summary>The distance between a segment and a box, by projecting back and forth
		/// between the two (both are convex, so this closes in on the nearest pair).</summary>
		static float SegmentBoxDistance(Vector3 a, Vector3 b, Bounds box)
		{
			Vector3 q = box.ClosestPoint((a + b) * 0.5f);
			Vector3 p = ClosestOnSegment(a, b, q);
			for (int i = 0; i < 8; i++)
			{
				q = box.ClosestPoint(p);
				p = ClosestOnSegment(a, b, q);
			}
			return (p - box.ClosestPoint(p)).magnitude;
		}

		internal bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (owner == null)
			{
				return false;
			}
			Vector3 dir = ray.direction.normalized;
			Vector3 a, b;
			float r;
			float distance;
			Vector3 normal;
			if (Capsule(out a, out b, out r))
			{
				// The sphere on the capsule's segment nearest the ray stands for the capsule.
				float reach = float.IsInfinity(maxDistance) ? 1e6f : maxDistance;
				Vector3 onRay, c;
				ClosestPoints(ray.origin, ray.origin + dir * reach, a, b, out onRay, out c);
				Vector3 oc = ray.origin - c;
				float along = Vector3.Dot(oc, dir);
				float disc = along * along - (oc.sqrMagnitude - r * r);
				if (disc < 0f)
				{
					return false;
				}
				distance = -along - Mathf.Sqrt(disc);
				if (distance < 0f)
				{
					// Behind the origin, or the ray starts inside: Unity reports no hit.
					return false;
				}
				normal = (ray.origin + dir * distance - c).normalized;
			}
			else
			{
				Bounds box = bounds;
				if (box.Contains(ray.origin) || !box.IntersectRay(new Ray(ray.origin, dir), out distance))
				{
					return false;
				}
				Vector3 local = ray.origin + dir * distance - box.center;
				Vector3 e = box.extents;
				normal = Vector3.zero;
				float best = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float gap = Mathf.Abs(e[i] - Mathf.Abs(local[i]));
					if (gap < best)
					{
						best = gap;
						normal = Vector3.zero;
						normal[i] = Mathf.Sign(local[i]);
					}
				}
			}
			if (distance > maxDistance)
			{
				return false;
			}
			hit.point = ray.origin + dir * distance;
			hit.normal = normal;
			hit.distance = distance;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;

		public Vector3 size = Vector3.one;

		internal override Vector3 BoxCenter()
		{
			return center;
		}

		internal override Vector3 BoxSize()
		{
			return size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;

		public float radius = 0.5f;

		internal override bool Capsule(out Vector3 a, out Vector3 b, out float worldRadius)
		{
			Vector3 s = transform.lossyScale;
			a = b = transform.TransformPoint(center);
			worldRadius = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;

		public float radius = 0.5f;

		public float height = 2f;

		/// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;

		internal override bool Capsule(out Vector3 a, out Vector3 b, out float worldRadius)
		{
			return CapsuleAlong(center, radius, height, direction, out a, out b, out worldRadius);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public const int AllLayers = -1;

		static Physics()
		{
			PhysicsStep.Hook();
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		/// <summary>The enabled colliders whose bounds meet the sphere, as Unity 4 tests them.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Collider.Live().Where(c => InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Collider.Live())
			{
				RaycastHit hit;
				if (InMask(c, layerMask) && c.Intersect(ray, maxDistance, out hit))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}
	}

	/// <summary>Runs once per frame after FixedUpdate: the navigation agents move, then the
	/// trigger pairs that began or ended touching get OnTriggerEnter/OnTriggerExit.</summary>
	static class PhysicsStep
	{
		static bool hooked;

		// The pairs touching after the last step, by their instance ids (lower id first).
		static Dictionary<(int, int), KeyValuePair<Collider, Collider>> touching = new Dictionary<(int, int), KeyValuePair<Collider, Collider>>();

		internal static void Hook()
		{
			if (!hooked)
			{
				hooked = true;
				Engine.AfterFixedUpdate += Step;
			}
		}

		static void Step()
		{
			NavMeshAgent.StepAll();
			StepTriggers();
		}

		/// <summary>Unity's rule: one of the two is a trigger, and one of them belongs to a
		/// Rigidbody (on its object or a parent).</summary>
		static void StepTriggers()
		{
			List<Collider> live = Collider.Live();
			Dictionary<Collider, Component> body = new Dictionary<Collider, Component>();
			foreach (Collider c in live)
			{
				body[c] = c.GetComponentInParent<Rigidbody>();
			}
			Dictionary<(int, int), KeyValuePair<Collider, Collider>> now = new Dictionary<(int, int), KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
			{
				Collider a = live[i];
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider b = live[j];
					if (!a.isTrigger && !b.isTrigger || body[a] == null && body[b] == null)
					{
						continue;
					}
					if (a.gameObject == b.gameObject || body[a] != null && body[a] == body[b])
					{
						continue;
					}
					if (a.Overlaps(b))
					{
						KeyValuePair<Collider, Collider> pair = a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a);
						now[(pair.Key.GetInstanceID(), pair.Value.GetInstanceID())] = pair;
					}
				}
			}
			HashSet<Collider> liveSet = new HashSet<Collider>(live);
			// A pair that ended because one side was destroyed, disabled or deactivated gets no
			// exit message, as in Unity.
			List<KeyValuePair<Collider, Collider>> exited = touching.Where(p => !now.ContainsKey(p.Key) && liveSet.Contains(p.Value.Key) && liveSet.Contains(p.Value.Value)).OrderBy(p => p.Key).Select(p => p.Value).ToList();
			List<KeyValuePair<Collider, Collider>> entered = now.Where(p => !touching.ContainsKey(p.Key)).OrderBy(p => p.Key).Select(p => p.Value).ToList();
			touching = now;
			foreach (KeyValuePair<Collider, Collider> p in exited)
			{
				Send(p, "OnTriggerExit", body);
			}
			foreach (KeyValuePair<Collider, Collider> p in entered)
			{
				Send(p, "OnTriggerEnter", body);
			}
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message, Dictionary<Collider, Component> body)
		{
			SendTo(pair.Key, pair.Value, message, body);
			SendTo(pair.Value, pair.Key, message, body);
		}

		/// <summary>To the collider's object, and to its Rigidbody's object when that is another.</summary>
		static void SendTo(Collider self, Collider other, string message, Dictionary<Collider, Component> body)
		{
			if (!self.IsLive || !other.IsLive)
			{
				return;
			}
			GameObject go = self.gameObject;
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Component b = body[self];
			if (b != null && b.gameObject != go && !b.destroyed)
			{
				b.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
