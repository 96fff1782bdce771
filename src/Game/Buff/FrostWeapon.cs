/*
 * When the holder lands a critical hit and a chance roll succeeds, plays the effect and slows the
 * target with the move-speed-decrease buff; damage passes through unchanged.
 */
using System;
using Common.Util;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class FrostWeapon : Passive
	{
		public FrostWeapon(params Single[] values) : base("FrostWeapon")
		{
			duration = values[0];
			chance = values[1];
			slowIntensity = values[2];
			particlesName = "FrostWeapon";
		}
		
		private Single slowIntensity;
		
		private Single chance;
		
		public override Damage OnDealDamage(GameObject owner, GameObject target, Damage damage)
		{
			// Non-critical hits never roll, so the chance applies only to crits.
			if (damage.crit && RandomUtil.Chance(chance))
			{
				ActivateEffect(true);
				var character = target.GetComponent<CharController>();
				// Targets without a CharController keep the effect but receive no slow.
				if (character == null) return damage;
				var buffController = character.GetBuffController();
				var buffName = "MoveSpeedDecreasePotionBuff";
				var buffParams = new Single[]{slowIntensity};
				buffController.AddBuff(buffName, buffParams);
			}
			return damage;
		}
	}
}
