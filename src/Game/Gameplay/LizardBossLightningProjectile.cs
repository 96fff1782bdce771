/*
 * Lightning strike that shows an impact marker for spawnDelay seconds, then enables its damage
 * collider and effect for effectDuration seconds, then destroys itself.
 */
using UnityEngine;
using Game.Core;

namespace Game.Gameplay
{
	public class LizardBossLightningProjectile : MonoBehaviour
	{
		public DamageTrigger damageTrigger;

		public GameObject impactIndicator;
		public GameObject effect;
		public float spawnDelay;
		public float effectDuration;
		private float startTime;
		private float lastUpdate;

		public void SetDamage(Damage dmg,float spawnDelay,float effectDuration)
		{
			damageTrigger.damage = dmg;
			this.spawnDelay = spawnDelay;
			this.effectDuration = effectDuration;
		}

		public void Start()
		{
			startTime = lastUpdate = Time.time;
			damageTrigger.collider.enabled = false;
			effect.SetActive(false);
			impactIndicator.SetActive(true);
		}

		public void Update()
		{
			var curTime = Time.time;
			// The lastUpdate check makes this switch happen once, on the first frame past the
			// delay. With spawnDelay 1 and effectDuration 0.5, damage runs from 1s to 1.5s.
			if(	curTime >= startTime+spawnDelay
			&& 	lastUpdate < startTime+spawnDelay)
			{
				damageTrigger.collider.enabled = true;
				effect.SetActive(true);
				impactIndicator.SetActive(false);
			}
			
			if(	curTime >= startTime+spawnDelay+effectDuration)
			{
				Destroy(gameObject);
			}
			
			lastUpdate = Time.time;
		}
	}
}
