/*
 * Soaks part of each incoming hit for its duration, banks the soaked amount, and when the buff
 * ends releases a share of it as fire damage split evenly among targets around the owner. The
 * stored total lives in one field shared by the two overrides, so the explosion reflects every hit
 * taken while the buff was active.
 */
using System;
using System.Collections.Generic;
using Common.Util;
using Game.Core;
using Game.Util;
using Helpers;
using UnityEngine;

namespace Game.Buff
{
	public class ExplosiveShield : BaseBuff
	{
		/// <summary>
		/// Expects at least four values: duration, deflect fraction, explode fraction and explode
		/// radius.
		/// </summary>
		public ExplosiveShield(params Single[] values)
		{
			duration = values[0];
			deflectPercent = values[1];
			explodePercent = values[2];
			explodeRadius = values[3];
			particlesName = StringTable.GetString2(66889);
			effectPrefab = ResourceUtil.Load<GameObject>(StringTable.GetString2(66920), false);
			_explodeParticle = ResourceUtil.Load<GameObject>(StringTable.GetString2(66989), false);
		}
		
		private Single deflectPercent;
		
		private Single explodePercent;
		
		private Single damagetake;
		
		private Single explodeRadius;
		
		private GameObject _explodeParticle;
		
		/// <summary>
		/// With deflectPercent 0.3, a hit of 100 lands as 70 and adds 30 to the banked total.
		/// </summary>
		public override Damage ModifyIncomingDamage(GameObject target, GameObject attacker, Damage damage)
		{
			var deflected = damage.value * deflectPercent;
			damagetake += deflected;
			damage.value -= deflected;
			return damage;
		}
		
		public override void OnExit(CharController owner)
		{
			var targets = new List<Collider>(10);
			TargetHelper.GetTargets(targets, explodeRadius, owner.transform.position, owner.tag, false);
			// Each target gets an equal share of banked times explodePercent; for example, 200
			// banked, 0.5 and 4 targets gives 25 each.
			var explosion = new Damage(damagetake * explodePercent / targets.Count, 0.0f, Vector3.zero, false, DamageType.FIRE, true, false);
			var enumerator = targets.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var target = enumerator.Current;
				var hitable = target.GetComponent<Hitable>();
				if (hitable != null)
				{
					// The explosion passes no attacker, so it is not credited to any character.
					hitable.TakeDamage(explosion, null, true, false);
				}
			}
			UnityEngine.Object.Instantiate(_explodeParticle, owner.transform.position, owner.transform.rotation);
			GameManagerBase.GetInstance().GetCameraControl().CameraShake(0.5f, 0.3f);
		}
	}
}
