using System;
using UnityEngine;
using Common.Util;
using Game.Gameplay;

namespace Game.Core.Attacks
{
	/// <summary>
	/// The lizard boss calls lightning: numStrikes strikes (LizardBossLightningProjectile), the
	/// first on the player and the others scattered within strikeRadius of it; each shows its
	/// impact spot for spawnDelay seconds, then hurts what stands in it for effectDuration.
	/// </summary>
	[Serializable]
	public class LizardBossLightning : RangedAttack
	{
		public string projectilePrefabPath = "Projectiles/LizardBossLightning";
		public int numStrikes = 5;
		public float strikeRadius = 5f;
		public float spawnDelay = 1f;
		public float effectDuration = 0.5f;

		public override void Initialize()
		{
			base.Initialize();
			projectilePrefab = ResourceUtil.Load<GameObject>(projectilePrefabPath);
		}

		protected override void OnAttackHit()
		{
			GameObject player = combatController.GetPlayerObject();
			Vector3 center = player != null ? player.transform.position : transform.position;
			for (int i = 0; i < numStrikes; i++)
			{
				Vector3 position = i == 0 ? center : center + MathUtil.RandomPointInCircle() * strikeRadius;
				GameObject strike = (GameObject)UnityEngine.Object.Instantiate(projectilePrefab, position, Quaternion.identity);
				strike.tag = gameObject.tag;
				Damage damage = CreateDamage();
				damage.type = DamageType.LIGHTNING;
				strike.GetComponent<LizardBossLightningProjectile>().SetDamage(damage, spawnDelay, effectDuration);
			}
		}
	}
}
