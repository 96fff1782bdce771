/*
 * Enlarges the owner's model by 1.4 and multiplies outgoing damage by the skill level's ratio for
 * the buff's duration, reversing both by division when it ends.
 */
using System;
using Common.Util;
using Game.Core;
using Game.Skill;
using UnityEngine;

namespace Game.Buff
{
	public class GiantShout : BaseBuff
	{
		public GiantShout(SkillLevel level)
		{
			duration = level.baseDuration;
			_damageOutMultiptlier = level.damageRatio;
			effectPrefab = ResourceUtil.Load<GameObject>("GiantShout", false);
		}
		
		private CombatController _combat;
		
		private Single _damageOutMultiptlier;
		
		public override void OnApply(CharController owner)
		{
			owner.TargetModelScale *= 1.4f;
			// Cached here so OnExit can undo the multiplier; OnExit therefore relies on OnApply
			// having run first.
			_combat = owner.GetComponent<CombatController>();
			var combat = _combat;
			combat.DamageOutMultiplier *= _damageOutMultiptlier;
		}
		
		/// <summary>
		/// Dividing by the same factors restores the values, provided nothing else replaced them
		/// meanwhile: a multiplier of 3 becomes 6 then 3 again.
		/// </summary>
		public override void OnExit(CharController owner)
		{
			owner.TargetModelScale /= 1.4f;
			var combat = _combat;
			combat.DamageOutMultiplier /= _damageOutMultiptlier;
		}
	}
}
