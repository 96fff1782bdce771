using UnityEngine;
using Game.Core;

namespace Game.Gameplay
{
	/// <summary>
	/// An ice storm around where it was cast: cold damage to the targets in its radius, each hit
	/// slowing the target for the storm's duration with the skill's activation chance.
	/// </summary>
	public class Blizzard : MultishardGroundAE
	{
		private float slowChance;

		public void SetParameters(GameObject parent, float baseDamage, float damageRatio, float radius, float duration, float slowChance)
		{
			damageType = DamageType.COLD;
			this.slowChance = slowChance;
			SetParameters(parent, baseDamage, damageRatio, radius, duration);
		}

		protected override void OnDamage(GameObject target, Damage dmg)
		{
			AddBuffWithChance(target, slowChance, "Slow", totalDuration);
		}
	}
}
