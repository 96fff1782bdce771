/*
 * Runs a delayed area trap: the first qualifying collider to enter the trigger arms it, and
 * explosionDelay seconds later the trap gathers colliders within triggerRadius, passes each to
 * OnActivation and destroys itself. Subclasses fill in OnTrigger and OnActivation and use
 * TakeDamage and AddBuff as their effects. A static list shared by every trap caps how many exist
 * at once by destroying the oldest. SetPameters supplies the radius, damage, chance, duration and
 * the owner's tag, so it has to run before the trap is armed for those values to apply. A trap
 * also dies on its own after maxLifeTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Util;
using Game.Core;

namespace Game.Gameplay
{
	public class TrapBase : MonoBehaviour 
	{
		#region Member
        // only exist 4 traps simultaniously
        private static List<GameObject> trapList = new List<GameObject>();

		private float spawnTime;
		private float triggerRadius;
		protected Damage damage;
		private float activationChance;
		protected float duration;

		public GameObject explosionPrefab;
        public float explosionDelay;
		private float maxLifeTime = 10f;
		protected string targetTag = string.Empty;
        /// <summary>
        /// Infinity makes Time.time - lastTriggerTime negative infinity, so the delayed trigger
        /// cannot fire until OnTriggerEnter records a real time.
        /// </summary>
        protected float lastTriggerTime = Mathf.Infinity;
        protected List<Collider> targets = new List<Collider>(10);
        protected bool hasTriggered = false;
		#endregion Member

		#region MonoBehaviour
		private void Start () 
		{
			spawnTime = Time.fixedTime;
            trapList.Add(gameObject);
            // Evicts from the front, which holds the oldest trap: adding a fifth gives a count of
            // 5, so index 0 is removed and destroyed, leaving 4.
            while (trapList.Count >= 5)
            {
                GameObject cur = trapList[0];
                trapList.Remove(cur);
                Destroy(cur);
            }
		}

		private void Update () 
		{
			CheckLifeTime();
		}

		protected void CheckLifeTime()
		{
			// Lifetime is measured with fixedTime and the delay with Time.time. The lifetime check
			// wins, so a trap that expires first is killed, still spawning its explosion prefab,
			// without calling OnActivation. Example: with explosionDelay 1 and a trigger at 3.0,
			// activation happens on the first Update where Time.time is at least 4.0.
			if (Time.fixedTime - spawnTime >= maxLifeTime)
			{
				Kill();
            }
            else if (Time.time - lastTriggerTime >= explosionDelay)
            {
                DelayedTrigger();
            }
		}

		private void OnTriggerEnter(Collider collider)
		{
            // it should only trigger once
            if (!hasTriggered)
            {
                // Untagged colliders and colliders that share the owner's tag are ignored. The
                // first other collider records the time and latches hasTriggered, so any later
                // entries do nothing.
                if (collider.tag != "Untagged")
                {
                    if (collider.tag != this.targetTag)
                    {
                        lastTriggerTime = Time.time;
                        hasTriggered = true;
                        OnTrigger(collider);
                    }
                }
            }
		}

		protected virtual void OnTrigger(Collider collider)
		{

		}

        private void DelayedTrigger()
        {
            if (this == null)
                return;

            // The shared list is refilled by TargetHelper from triggerRadius and targetTag. Only
            // what this query returns is activated, not necessarily the collider that armed the
            // trap.
            GetTargets(targets);
            foreach (Collider col in targets)
            {
                OnActivation(col);
            }
            Kill();
        }

		protected void GetTargets(List<Collider> target)
		{
			TargetHelper.GetTargets(target, triggerRadius, this.transform.position, targetTag, false);
		}

		protected virtual void OnActivation (Collider col)
		{
			
		}

		protected void TakeDamage(Collider col)
		{
			Hitable hittable = col.GetComponent<Hitable>();
			
			if (hittable != null)
			{
                bool wasDeleted = hittable.TakeDamage(damage, null, true, false);
			}
		}
		protected void AddBuff(Collider col, string buffName, params float[] parameters)
		{
			// The chance is rolled on each call, so every collider gets its own roll. On a failed
			// roll, or a collider without a CharController, no buff is added.
			if (!Common.Util.RandomUtil.Chance(activationChance))
				return;

			CharController controller = col.GetComponent<CharController>();
			if (controller != null)
			{
				controller.GetBuffController().AddBuff(buffName, parameters);
			}
		}
        protected void Kill(bool spawnPrefab = true)
        {
            if (this == null || gameObject == null)
                return;

            // remove this from the trap list
            trapList.Remove(gameObject);

            if (explosionPrefab != null && spawnPrefab)
            {
                Instantiate(explosionPrefab, transform.position, transform.rotation);

                // The camera shake only happens when both the game manager and its camera control
                // exist.
                if (Game.Core.GameManagerBase.GetInstance() != null)
                {
                    if (Game.Core.GameManagerBase.GetInstance().GetCameraControl() != null)
                    {
                        Game.Core.GameManagerBase.GetInstance().GetCameraControl().CameraShake(0.5f, 0.3f);
                    }
                }

            }
            Destroy(gameObject);
        }
        public void SetPameters(float range, Damage dmg, float activationChance, float duration, GameObject parent)
        {
            triggerRadius = range;
            damage = dmg;
            // The tag is copied from parent, so parent must be non-null. OnTriggerEnter then
            // ignores colliders carrying this tag.
            targetTag = parent.tag;
            this.activationChance = activationChance;
            this.duration = duration;
        }
		#endregion Methods
	}
}
