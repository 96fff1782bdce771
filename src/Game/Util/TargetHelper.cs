using System.Collections.Generic;
using UnityEngine;
using Game.Core;

namespace Game.Util
{
	/// <summary>
	/// Finds what an attack, a skill or a buff hits: the colliders of hitable objects around a
	/// point, in a cone or along a path.
	/// </summary>
	public static class TargetHelper
	{
		/// <summary>
		/// Fills targets with the hitables within radius of position that do not carry ownTag
		/// (with includeOwnTag, those too).
		/// </summary>
		public static void GetTargets(List<Collider> targets, float radius, Vector3 position, string ownTag, bool includeOwnTag)
		{
			targets.Clear();
			foreach (Collider c in Physics.OverlapSphere(position, radius))
			{
				if ((includeOwnTag || c.tag != ownTag) && c.GetComponent<Hitable>() != null)
				{
					targets.Add(c);
				}
			}
		}

		/// <summary>
		/// Fills targets with the hitables tagged targetTag within range of origin and at most
		/// angle degrees off its forward direction.
		/// </summary>
		public static void UnitCone(List<Collider> targets, float range, float angle, Transform origin, string targetTag)
		{
			targets.Clear();
			foreach (Collider c in Physics.OverlapSphere(origin.position, range))
			{
				Vector3 direction = c.transform.position - origin.position;
				direction.y = 0;
				if (c.tag == targetTag && c.GetComponent<Hitable>() != null && (direction == Vector3.zero || Vector3.Angle(origin.forward, direction) <= angle))
				{
					targets.Add(c);
				}
			}
		}

		/// <summary>
		/// Fills targets with the living hitables (a combatant with hitpoints left, or a thing
		/// without) within radius of origin and at most angle degrees off its forward direction,
		/// origin's own object aside; each one shows the particle effect of that name.
		/// </summary>
		public static void CollectLivingUnitsInRadius(List<Collider> targets, float radius, float angle, Transform origin, string particles)
		{
			targets.Clear();
			GameObject effect = Common.Util.ResourceUtil.Load<GameObject>(particles, false);
			foreach (Collider c in Physics.OverlapSphere(origin.position, radius))
			{
				Vector3 direction = c.transform.position - origin.position;
				direction.y = 0;
				CombatController combatant = c.GetComponent<CombatController>();
				if (c.gameObject == origin.gameObject || c.GetComponent<Hitable>() == null || combatant != null && !combatant.IsAlive()
					|| direction != Vector3.zero && Vector3.Angle(origin.forward, direction) > angle)
				{
					continue;
				}
				targets.Add(c);
				if (effect != null)
				{
					Object.Instantiate(effect, c.transform.position, c.transform.rotation);
				}
			}
		}

		/// <summary>
		/// The colliders with one of the tags within radius of the path from origin along path.
		/// </summary>
		public static List<Collider> GetTargets(Vector3 path, float radius, Transform origin, string[] tags)
		{
			List<Collider> targets = new List<Collider>();
			Vector3 start = origin.position;
			foreach (Collider c in Physics.OverlapSphere(start + path * 0.5f, path.magnitude * 0.5f + radius))
			{
				if (System.Array.IndexOf(tags, c.tag) >= 0 && IsNearPath(c, start, path, radius))
				{
					targets.Add(c);
				}
			}
			return targets;
		}

		/// <summary>
		/// Fills colliders with those on the layer layerName within radius of the path lookAhead
		/// long along origin's forward direction (the list is reused, not reallocated).
		/// </summary>
		public static void GetCollidersAroundPositionRadiusSwept(List<Collider> colliders, float radius, float lookAhead, Transform origin, string layerName)
		{
			colliders.Clear();
			Vector3 start = origin.position;
			Vector3 path = origin.forward * lookAhead;
			foreach (Collider c in Physics.OverlapSphere(start + path * 0.5f, lookAhead * 0.5f + radius, LayerMask.GetMask(layerName)))
			{
				if (IsNearPath(c, start, path, radius))
				{
					colliders.Add(c);
				}
			}
		}

		/// <summary>
		/// The collider's position lies within radius of the segment from start along path.
		/// </summary>
		private static bool IsNearPath(Collider c, Vector3 start, Vector3 path, float radius)
		{
			float lengthSquared = path.sqrMagnitude;
			float along = lengthSquared > 0 ? Mathf.Clamp(Vector3.Dot(c.transform.position - start, path) / lengthSquared, 0, 1) : 0;
			return Vector3.Distance(c.transform.position, start + path * along) <= radius;
		}

		/// <summary>
		/// The radius of a sphere or capsule collider in world units; defaultRadius for others.
		/// </summary>
		public static float GetColliderRadius(Collider collider, float defaultRadius)
		{
			Vector3 scale = collider != null ? collider.transform.lossyScale : Vector3.one;
			float factor = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
			SphereCollider sphere = collider as SphereCollider;
			if (sphere != null)
			{
				return sphere.radius * factor;
			}
			CapsuleCollider capsule = collider as CapsuleCollider;
			if (capsule != null)
			{
				return capsule.radius * factor;
			}
			return defaultRadius;
		}
	}
}
