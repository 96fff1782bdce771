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
			// values are duration, chance and slow intensity.
			duration = values[0];
			chance = values[1];
			slowIntensity = values[2];
			_effectPath = "FrostWeapon";
		}
		
		private Single slowIntensity;
		
		private Single chance;
		
		public override Damage ModifyOutgoingDamage(GameObject owner, GameObject target, Damage damage)
		{
			// Only critical hits roll chance, and the hit's damage is always returned unchanged.
			if (damage.crit && RandomUtil.EventByChance(chance))
			{
				ActivateEffect(true);
				var character = target.GetComponent<CharController>();
				var buffController = character.GetBuffController();
				var buffName = "MoveSpeedDecreasePotionBuff";
				var buffParams = new Single[]{slowIntensity};
				buffController.AddBuff(buffName, buffParams);
			}
			return damage;
		}
	}
}
