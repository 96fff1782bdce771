/*
 * For the skill's base duration, fires a lightning missile from the model effect's EffectHook
 * child at a random target in range, at most once every 0.3 seconds. The missile's damage is
 * computed from the skill level. If no target is found, the timer is not reset, so it fires as
 * soon as a target appears. OnApply reads modelEffect to find the hook, so the model effect must
 * exist before ticks run.
 */
using System;
using Game.Core;
using Game.Gameplay;
using UnityEngine;
using Common.Util;
using Game.Util;
using Game.Skill;

namespace Game.Buff
{
	public class Discharge : BaseBuff
	{
		static float effectInterval = 0.3f;
		
		GameObject projectile;
		Transform t;
		SkillLevel lvl;
		/// <summary>
		/// Starting at negative infinity lets the first tick that finds a target fire immediately.
		/// </summary>
		float lastEffect = float.NegativeInfinity;
		public Discharge (SkillLevel sl)
		{
			duration = (float)sl.baseDuration;
			lvl = sl;
			
			modelEffectPrefab = Common.Util.ResourceUtil.Load<GameObject> ("fx_HuntressFrostArrow", false);
			t = null;
			projectile = Common.Util.ResourceUtil.Load<GameObject> ("LightningArrow", false);
		}
		
		public override void OnApply (CharController cc)
		{
			t = modelEffect.transform.Find ("EffectHook");
		}
		
		public override void OnTick (CharController cc)
		{
			if (Time.time - lastEffect >= effectInterval) {
				TargetHelper.GetTargets (hitColliders, (float)lvl.maxRange, cc.transform.position, cc.tag, false);
				if (hitColliders.Count > 0) {
					var col = RandomUtil.GetRandom<Collider> (hitColliders);
					var lightningEffect = UnityEngine.Object.Instantiate (projectile, t.position, Quaternion.LookRotation (col.transform.position, t.position)) as GameObject;
					Missile m = lightningEffect.GetComponent<Missile> ();
					m.SetTarget (col.gameObject, cc.gameObject);
					m.SetDamage (Skill.Skill.CalculateDamage (cc.gameObject, lvl, DamageType.LIGHTNING), 0);
					
					lastEffect = Time.time;
				}
			}
		}

	}
}
