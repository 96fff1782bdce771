/*
 * Potion buff that restores health at perTickAmount per second while active.
 */
using System;
using Game.Core;
using UnityEngine;

namespace Game.Buff
{
	public class HealthpotionBuff : PotionBuff
	{
		public HealthpotionBuff(params Single[] values) : base(values)
		{
		}
		
		public override void OnTick(CharController owner)
		{
			// Scaling by the frame time makes the rate per second: 10 at 0.02 seconds adds 0.2.
			combatController.AddHealth(perTickAmount * Time.deltaTime);
		}
	}
}
