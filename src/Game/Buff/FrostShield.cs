/*
 * On each hit taken, looks up targets within a radius of the owner and gives each one, on an
 * independent chance roll, the move-speed-decrease buff at the configured intensity. The shield's
 * visual plays at most once per hit, on the first successful roll.
 */
using System;
using Common.Util;
using Game.Core;
using Game.Util;
using UnityEngine;

namespace Game.Buff
{
	public class FrostShield : Passive
	{
		/// <summary>
		/// Expects duration, chance, slow intensity and radius, in that order.
		/// </summary>
		public FrostShield(params Single[] values) : base("FrostShield")
		{
			duration = values[0];
			chance = values[1];
			slowIntensity = values[2];
			radius = values[3];
			particlesName = "FrostShield";
		}
		
		private Single slowIntensity;
		
		private Single radius;
		
		private Single chance;
		
		public override void OnHit(GameObject owner, GameObject attacker, Damage damage)
		{
			var effectPlayed = false;
			// Fills the inherited hitColliders list, which the loop below then walks.
			TargetHelper.GetTargets(hitColliders, radius, owner.transform.position, owner.tag, false);
			var enumerator = hitColliders.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var target = enumerator.Current;
				if (RandomUtil.Chance(chance))
				{
					// The flag keeps the effect from restarting when several targets pass their
					// rolls in the same hit.
					if (!effectPlayed)
					{
						ActivateEffect(true);
						effectPlayed = true;
					}
					var character = target.GetComponent<CharController>();
					if (character != null)
					{
						var buffController = character.GetBuffController();
						var buffName = "MoveSpeedDecreasePotionBuff";
						var buffParams = new Single[]{slowIntensity};
						buffController.AddBuff(buffName, buffParams);
					}
				}
			}
		}
	}
}
