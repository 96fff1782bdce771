using System.Collections.Generic;
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// A buff or debuff on a character, run by the character's BuffController. duration is the
	/// time left in seconds: it counts down every frame and the buff ends at 0 (infinity never
	/// ends). While the buff lasts, effectPrefab is shown on the character (thisObject),
	/// modelEffectPrefab on its model (modelEffect) and the particle named particlesName.
	/// </summary>
	public abstract class BaseBuff
	{
		protected float duration;
		protected string particlesName;
		protected GameObject effectPrefab;
		protected GameObject thisObject;
		protected GameObject modelEffectPrefab;
		protected GameObject modelEffect;
		protected string buffText;
		/// <summary>Reused list for target lookups.</summary>
		protected List<Collider> hitColliders = new List<Collider>(10);

		private string name;
		private GameObject particles;

		public string GetName()
		{
			return name;
		}

		internal void Attach(CharController owner, string buffName)
		{
			name = buffName;
			thisObject = InstantiatePrefab(effectPrefab, owner.transform);
			GameObject model = owner.GetModel();
			modelEffect = InstantiatePrefab(modelEffectPrefab, model != null ? model.transform : owner.transform);
			if (!string.IsNullOrEmpty(particlesName))
			{
				particles = InstantiatePrefab(Common.Util.ResourceUtil.Load<GameObject>(particlesName, false), owner.transform);
			}
			OnApply(owner);
		}

		/// <summary>
		/// One frame: counts duration down and runs the buff. False once the time is up.
		/// </summary>
		internal bool Update(CharController owner)
		{
			duration -= Time.deltaTime;
			UpdatePassive(owner);
			return duration > 0;
		}

		internal void Detach(CharController owner)
		{
			OnExit(owner);
			Object.Destroy(thisObject);
			Object.Destroy(modelEffect);
			Object.Destroy(particles);
		}

		/// <summary>
		/// An instance of prefab at parent's position and rotation, parented to it; null without a prefab.
		/// </summary>
		protected GameObject InstantiatePrefab(GameObject prefab, Transform parent)
		{
			if (prefab == null)
			{
				return null;
			}
			GameObject instance = Object.Instantiate(prefab, parent.position, parent.rotation) as GameObject;
			instance.transform.parent = parent;
			return instance;
		}

		public virtual void OnApply(CharController owner)
		{
		}

		public virtual void OnExit(CharController owner)
		{
		}

		/// <summary>
		/// Runs every frame; passives override it to run their own timing around OnTick.
		/// </summary>
		public virtual void UpdatePassive(CharController owner)
		{
			OnTick(owner);
		}

		public virtual void OnTick(CharController owner)
		{
		}

		/// <summary>The owner deals damage to target; returns the damage to use.</summary>
		public virtual Damage OnDealDamage(GameObject owner, GameObject target, Damage damage)
		{
			return damage;
		}

		/// <summary>The owner takes damage from attacker; returns the damage to use.</summary>
		public virtual Damage ModifyIncomingDamage(GameObject owner, GameObject attacker, Damage damage)
		{
			return damage;
		}

		/// <summary>An attacker's hit reached the owner (dodged or taken).</summary>
		public virtual void OnHit(GameObject owner, GameObject attacker, Damage damage)
		{
		}

		public virtual void OnDeath(CharController owner)
		{
		}
	}
}
