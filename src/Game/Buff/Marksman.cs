/*
 * Multiplies the holder's outgoing damage on a chance roll, but only against targets at least a
 * set distance away, showing a particle on the target.
 */
using System;
using Common.Util;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class Marksman : Passive
	{
		public Marksman(params Single[] values) : base("Marksman")
		{
			// Expects duration, damage multiplier, minimum distance and chance.
			duration = values[0];
			multiplier = values[1];
			ignoreRadius = values[2];
			chance = values[3];
			particlesName = "MarksmanPerk";
			_particle = ResourceUtil.Load<GameObject>("RangeBuff", false);
		}
		
		private GameObject _particle;
		
		private Single multiplier;
		
		private Single ignoreRadius;
		
		private Single chance;
		
		public override Damage OnDealDamage(GameObject owner, GameObject target, Damage damage)
		{
			// Distance is checked first, so close targets never roll; with multiplier 1.5, 40
			// damage at range becomes 60.
			if (Vector3.Distance(owner.transform.position, target.transform.position) >= ignoreRadius && RandomUtil.Chance(chance))
			{
				ActivateEffect(true);
				damage.value *= multiplier;
				InstantiatePrefab(_particle, target.transform);
			}
			return damage;
		}
	}
}
