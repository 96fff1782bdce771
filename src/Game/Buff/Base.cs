/*
 * An abstract timed buff on a character, with a name, a stacking flag, a tint and a duration
 * measured against Time.fixedTime. ApplySpecific stamps the apply time, spawns the optional effect
 * as a child of the character, then calls the OnApply hook. Update forwards to OnUpdate, and
 * RemoveSpecific destroys the effect and calls OnRemove. Damage hooks do nothing by default, and
 * the final ones return the damage unchanged.
 */
using UnityEngine;
using Game.Core;

namespace Game.Buff
{
	public abstract class Base
	{
		//
		// Methods //
		//

		public string GetName()
		{
			return name;
		}

		public bool IsStacking()
		{
			return stacking;
		}

		public Color GetColor()
		{
			return color;
		}

		public void ApplySpecific(CharController cc)
		{
			lastApply = Time.fixedTime;

			//create the FX
			if (fxPrefab != null)
			{
				instantiatedFX = InstantiateFX(fxPrefab, cc.transform);
			}

			OnApply(cc);
		}

		public virtual void Update(CharController cc)
		{
			OnUpdate(cc);
		}

		public void RemoveSpecific(CharController cc)
		{
			Object.Destroy(instantiatedFX);
			OnRemove(cc);
		}

		public bool SpecificIsReapplied()
		{
			// True while the buff is live: with lastApply 10 and duration 5 it holds until
			// fixedTime reaches 15.
			return (lastApply + duration) > Time.fixedTime;
		}

		public string GetBuffType()
		{
			return this.GetType().Name;
		}
		//
		// Virtual Methods //
		//

		public virtual void OnApply(CharController cc)
		{
		}

		public virtual void OnUpdate(CharController cc)
		{
		}

		public virtual void OnRemove(CharController cc)
		{
		}

		public virtual void OnTakesDamage(GameObject caster, GameObject t, Damage damage)
		{
		}

		public virtual void OnDealsDamage(GameObject caster, GameObject t, Damage damage)
		{
		}

		public virtual Damage OnFinalTakesDamage(GameObject caster, GameObject t, Damage damage)
		{
			return damage;
		}

		public virtual Damage OnFinalDealsDamage(GameObject caster, GameObject t, Damage damage)
		{
			return damage;
		}

		//
		// Fields //
		//
		protected float duration; // duration in seconds
		protected float lastApply;
		protected string name;
		protected bool stacking;
		protected GameObject fxPrefab;
		protected GameObject instantiatedFX;
		protected Color color = Color.white;

		public void OverrideDuration()
		{
			// Restarts the timer without spawning a new effect or calling OnApply.
			lastApply = Time.fixedTime;
		}

		protected GameObject InstantiateFX(GameObject fx, Transform transform)
		{
			GameObject instantiatedFX = (GameObject) UnityEngine.Object.Instantiate(fx, transform.position, transform.rotation);
			// Parented so the effect follows the character.
			instantiatedFX.transform.parent = transform;
			return instantiatedFX;
		}

		public float GetTimeLeft()
		{
			// With lastApply 10, duration 5 and fixedTime 12, 3 seconds remain; the value goes
			// negative once the buff expires.
			return duration - (Time.fixedTime - lastApply);
		}

		public float GetBuffDuration()
		{
			return duration;
		}
	}
}
