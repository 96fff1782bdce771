using System.Collections.Generic;
using UnityEngine;
using Game.Core;
using Game.Util;

namespace Game.Gameplay
{
	/// <summary>
	/// A skill's effect on the ground: for duration seconds after SetParameters its shards strike
	/// the area within radius every damageInterval seconds, each strike dealing the caster's skill
	/// damage (scaled by currentDamageScale) to every hitable of another tag than the effect's;
	/// then the effect goes. Subclasses narrow the area (IsInArea) or add to each hit (OnDamage).
	/// </summary>
	public class MultishardGroundAE : MonoBehaviour
	{
		public float damageInterval = 0.5f;
		public DamageType damageType = DamageType.PHYSICAL;

		protected GameObject parent;
		protected float baseDamage;
		protected float damageRatio;
		protected float radius;
		protected float totalDuration;
		protected float startTime;
		protected float currentDamageScale = 1f;
		/// <summary>The caster's rotation (Euler angles) when the effect was cast.</summary>
		protected Vector3 globalParentRotation;

		private bool running;
		private float lastStrike = float.NegativeInfinity;
		private List<Collider> targets = new List<Collider>(10);

		public void SetParameters(GameObject parent, float baseDamage, float damageRatio, float radius, float duration)
		{
			this.parent = parent;
			this.baseDamage = baseDamage;
			this.damageRatio = damageRatio;
			this.radius = radius;
			totalDuration = duration;
			startTime = Time.time;
			globalParentRotation = parent.transform.eulerAngles;
			running = true;
		}

		private void Update()
		{
			if (!running)
			{
				return;
			}
			if (Time.time - startTime >= totalDuration)
			{
				running = false;
				Destroy(gameObject);
				return;
			}
			OnUpdate();
		}

		/// <summary>Strikes the area once damageInterval has passed since the last strike.</summary>
		protected virtual void OnUpdate()
		{
			if (Time.time - lastStrike >= damageInterval)
			{
				Strike();
			}
		}

		protected void Strike()
		{
			lastStrike = Time.time;
			TargetHelper.GetTargets(targets, radius, transform.position, tag, false);
			foreach (Collider target in targets)
			{
				if (target == null || !IsInArea(target))
				{
					continue;
				}
				Damage damage = Skill.Skill.CalculateDamage(parent, baseDamage, damageRatio, damageType);
				damage.value *= currentDamageScale;
				target.GetComponent<Hitable>().TakeDamage(damage, parent, false, false);
				OnDamage(target.gameObject, damage);
			}
		}

		protected virtual bool IsInArea(Collider target)
		{
			return true;
		}

		protected virtual void OnDamage(GameObject target, Damage dmg)
		{
		}

		/// <summary>A buff on the target, if it is a character, with the given chance.</summary>
		protected static void AddBuffWithChance(GameObject target, float chance, string buffName, params float[] values)
		{
			CharController character = target.GetComponent<CharController>();
			if (character != null && Common.Util.RandomUtil.Chance(chance))
			{
				character.GetBuffController().AddBuff(buffName, values);
			}
		}
	}
}
