using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Util;

namespace Game.Core.Attacks
{
	/// <summary>
	/// A swing: when the clip's hit frame comes, every hitable of the other side within damageRange
	/// and the cone in front takes the attack's damage, may be pushed back, and shows the impact
	/// effect.
	/// </summary>
	[Serializable]
	public class MeleeAttack : BaseAttack
	{
		public GameObject impactEffectPrefab;

		protected override void OnAttackHit()
		{
			foreach (GameObject target in GetHitTargets())
			{
				Hitable hitable = target.GetComponent<Hitable>();
				Vector3 direction = target.transform.position - transform.position;
				direction.y = 0;
				direction.Normalize();

				Damage damage = CreateDamage(hitable);
				damage.isMelee = true;
				damage.direction = direction;
				hitable.TakeDamage(damage, gameObject, true, true);

				if (pushBackStrength > 0 && RandomUtil.Chance(pushBackProbability))
				{
					CharController targetController = target.GetComponent<CharController>();
					if (targetController != null)
					{
						targetController.PushBack(direction, pushBackStrength);
					}
				}

				if (impactEffectPrefab != null)
				{
					impactEffectPrefab.Spawn(target.transform.position, Quaternion.LookRotation(direction == Vector3.zero ? Vector3.forward : direction));
				}
			}
		}

		/// <summary>
		/// The damage one target takes; subclasses may change it per target.
		/// </summary>
		protected virtual Damage CreateDamage(Hitable hitTarget)
		{
			return CreateDamage();
		}

		/// <summary>
		/// The hitables of another tag than the attacker's within damageRange and less than
		/// coneAngle off its forward direction.
		/// </summary>
		public override GameObject[] GetHitTargets()
		{
			List<GameObject> targets = new List<GameObject>();
			foreach (Collider other in Physics.OverlapSphere(transform.position, damageRange))
			{
				GameObject target = other.gameObject;
				if (target == gameObject || target.tag == gameObject.tag || targets.Contains(target))
				{
					continue;
				}
				Hitable hitable = target.GetComponent<Hitable>();
				if (hitable == null || !hitable.enabled)
				{
					continue;
				}
				Vector3 diff = target.transform.position - transform.position;
				Vector3 forward = transform.forward;
				diff.y = 0;
				forward.y = 0;
				if (diff.sqrMagnitude > 0 && Vector3.Angle(diff, forward) >= coneAngle)
				{
					continue;
				}
				targets.Add(target);
			}
			return targets.ToArray();
		}
	}
}
