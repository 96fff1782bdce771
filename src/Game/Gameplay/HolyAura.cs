using UnityEngine;
using Game.Core;

namespace Game.Gameplay
{
	/// <summary>
	/// A holy blast around where it was cast: holy damage to the targets in its radius, each hit
	/// stunning the target for stunDuration seconds with the skill's activation chance.
	/// </summary>
	public class HolyAura : MultishardGroundAE
	{
		public float stunDuration = 1f;

		private float stunChance;

		public void SetParameters(GameObject parent, float baseDamage, float damageRatio, float radius, float duration, float stunChance)
		{
			damageType = DamageType.HOLY;
			this.stunChance = stunChance;
			SetParameters(parent, baseDamage, damageRatio, radius, duration);
		}

		protected override void OnDamage(GameObject target, Damage dmg)
		{
			AddBuffWithChance(target, stunChance, "Stun", stunDuration);
		}
	}
}
