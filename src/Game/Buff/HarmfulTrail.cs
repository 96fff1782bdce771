/*
 * Drops pooled damaging trail pieces behind a moving owner for as long as it stays applied, which
 * is indefinitely. A countdown timer and a minimum travel distance gate each drop, and each
 * piece's damage trigger is given poison damage calculated from the skill level before it is
 * started with Init.
 */
using System;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Gameplay;
using Game.Skill;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Buff
{
	public class HarmfulTrail : BaseBuff
	{
		public HarmfulTrail(SkillLevel level)
		{
			duration = Single.PositiveInfinity;
			// The pool of 20 is created when the buff is built, so later Spawn calls draw from it.
			prefab = ResourceUtil.Load<GameObject>((string)level.additionalParams["effect"], true);
			prefab.CreatePool(20);
			delay = Convert.ToSingle(level.additionalParams["delay"]);
			trailDistance = Convert.ToSingle(level.additionalParams["distance"]);
			offset = Convert.ToSingle(level.additionalParams["offset"]);
			scatterRadius = Convert.ToSingle(level.additionalParams["duration"]);
			damage = level.baseDamage;
			_damageOutMultiptlier = level.damageRatio;
		}
		
		private GameObject prefab;
		
		/// <summary>
		/// These defaults are overwritten by the constructor from the level's additional
		/// parameters.
		/// </summary>
		private Single trailDistance = 1.0f;
		
		private Single offset;
		
		private Single scatterRadius;
		
		private Single nextTime;
		
		private Single damage;
		
		private Single delay = 1.0f;
		
		private Single _damageOutMultiptlier;
		
		/// <summary>
		/// Starts at the origin, so the first drop needs the owner to be at least trailDistance
		/// from there.
		/// </summary>
		private Vector3 previousPoint = Vector3.zero;
		
		public override void OnTick(CharController owner)
		{
			base.OnTick(owner);
			nextTime -= Time.deltaTime;
			// The timer is reset only when a piece actually spawns, so while the owner stands
			// still a drop fires as soon as they next cover trailDistance.
			if (nextTime <= 0.0f)
			{
				var position = owner.transform.position;
				if (Vector3.Distance(position, previousPoint) >= trailDistance)
				{
					nextTime = delay;
					// Placed ahead of the owner by offset, scattered within scatterRadius, and
					// turned to a random angle about the vertical axis.
					var element = prefab.Spawn(position + owner.transform.forward * offset + MathUtil.RandomPointInCircle() * scatterRadius, Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), Vector3.up));
					var trailDamage = Game.Skill.Skill.CalculateDamage(owner.gameObject, damage, _damageOutMultiptlier, DamageType.POISON);
					if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null && ObjectManagerHub.Instance.CombatStatus.mPlayer.CombatController != null)
					{
						// For example, trail damage of 40 with a player multiplier of 2 is stored
						// as 20.
						trailDamage.value /= ObjectManagerHub.Instance.CombatStatus.mPlayer.CombatController.DamageOutMultiplier;
					}
					var trailElement = element.GetComponent<HarmfulTrailElement>();
					trailElement.damageTrigger.damage = trailDamage;
					trailElement.Init();
					previousPoint = position;
				}
			}
		}
	}
}
