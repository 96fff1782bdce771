/*
 * Jumps damage from enemy to enemy. Each interval, Update picks the next target, spawns
 * damagePrefab on it and schedules its hit damageDelay later, and the object destroys itself once
 * repetitions run out and no hits are pending. SetParameters must run first, because the parent
 * and radius drive both targeting and damage. The victims list records who was already hit, and
 * its last entry is the most recent target. The flags decide whether each search is centred on the
 * parent or hops on from that target, and whether old victims may be hit again.
 */
using Game.Core;
using Game.Skill;
using Game.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
	
	public class ChainEffect : MonoBehaviour
	{
		public bool hitEnemiesOnce = true;

		public DamageType damageType;
		public GameObject damagePrefab;
		public float damageDelay;
		public int repetitions;
		public float interval;
		public bool hop;
		public bool parentIsAlwaysSource;
		protected List<Collider> targetBuffer = new List<Collider>(10);
		
		GameObject parent;
		float damage;
		float damageRatio;
		float r;
		/// <summary>
		/// Negative infinity makes the first chain fire on the first Update.
		/// </summary>
		float lastChainTime = float.NegativeInfinity;
		List<Collider> victims = new List<Collider>();
		Vector3 currentPosition;
		
		List<DamageTime> damageTimes = new List<DamageTime>();

		void Update()
		{
			if (Time.time > lastChainTime + interval)
			{
				Collider col = GetNextEnemyCollider();

				// A round is used up even when no target is found, so repetitions 3 means at most
				// three hits.
				repetitions--;
				lastChainTime = Time.time;

				if (col != null)
				{
					TriggerDamageEffect(col);
					damageTimes.Add(new DamageTime(Time.time + damageDelay, col));
				}
				else
				{
					Debug.Log("col is null: "  + this + " " + repetitions);
				}
			}

			for (int i = 0; i < damageTimes.Count; i++)
			{
				var dt = damageTimes[i];
				if (dt.time <= Time.time)
				{
					// Stepping i back stops the entry that slides into slot i from being skipped.
					damageTimes.RemoveAt(i);
					i--;
					DamageEnemy(dt.collider);
				}
			}

			if (damageTimes.Count < 1 && repetitions < 1)
			{
				Destroy(gameObject);
			}
		}

		protected Collider GetNextTarget(Vector3 source)
		{
			TargetHelper.GetTargets(targetBuffer, r, source, tag, false);

			// Only the first collider not already in victims is taken, and it is recorded there at
			// once.
			for (int i = 0; i < targetBuffer.Count; i++)
			{
				var c = targetBuffer[i];
				if (!victims.Contains(c))
				{
					victims.Add(c);
					return c;
				}
			}
			return null;
		}

		bool InRange(Collider col, Vector3 source)
		{
			return (col.transform.position - source).sqrMagnitude <= r * r;
		}
		

		private Collider GetNextEnemyCollider()
		{
			if (parentIsAlwaysSource)
			{
				currentPosition = parent.transform.position;
			}

			Collider col = GetNextTarget(currentPosition);

			//If no target found and already hit at least one, loop back around to start check by doing nothing (used by Smash)
			if (col == null)
			{
				// In parent-centred repeat mode, all victims but the last are forgotten so the
				// earlier ones qualify again. If no one else is near, the last target is struck
				// again as long as it is still within r.
				if (parentIsAlwaysSource && !hitEnemiesOnce)
				{
					Collider lastTarget = GetLastTarget();
					if (lastTarget != null)
					{
						victims.Clear();
						victims.Add(lastTarget);

						col = GetNextTarget(currentPosition);
						if (col == null)
						{
							victims.Clear();
							if (InRange(lastTarget, currentPosition))
							{
								col = lastTarget;
							}
						}
					}
				}
				else if (!hop && !hitEnemiesOnce)
				{
					col = CheckNextTargetFromLastAsSource(true);
				}
			}

			// Hop mode searches around the last target. For example, with victims A and B and no
			// new enemy near B, the first call finds nothing, and the second call keeps only B and
			// may return A. The target found becomes the next search centre.
			if (col == null && hop)
			{
				col = CheckNextTargetFromLastAsSource(false);
				if (col == null && !hitEnemiesOnce)
				{
					col = CheckNextTargetFromLastAsSource(true);
				}

				if (col != null)
				{
					currentPosition = col.transform.position;
				}
			}
			return col;
		}

		private void TriggerDamageEffect(Collider col)
		{
			InstantiateFromSource(col, currentPosition);
		}

		private struct DamageTime
		{
			public float time;
			public Collider collider;

			public DamageTime(float t, Collider c)
			{
				time = t;
				collider = c;
			}
		}

		private void DamageEnemy(Collider col)
		{
			// Damage is worked out when the hit lands, not when the chain jumps.
			var damage = Game.Skill.Skill.CalculateDamage(parent, this.damage, damageRatio, damageType);
			// Don't display an enemy hit sound for repeated chains
			// Otherwise the hit sound spams the audio system and doesn't sound good
			bool dead = col.GetComponent<Hitable>().TakeDamage(damage, parent, false);
		}

		private Collider CheckNextTargetFromLastAsSource(bool clearOld)
		{
			Collider lastTarget = GetLastTarget();
			if (lastTarget != null)
			{
				if (clearOld)
				{
					victims.Clear();
					victims.Add(lastTarget);
				}
				var col = GetNextTarget(lastTarget.transform.position);
				// When clearing is allowed and hitEnemiesOnce is off, the last target itself is
				// returned if no other target is in range of it.
				if(col == null && clearOld && !hitEnemiesOnce)
				{
					victims.Clear();
					col = lastTarget;
				}
				return col;
			}
			return null;
		}

		private Collider GetLastTarget()
		{
			if (victims.Count > 0)
			{
				return victims[victims.Count - 1];
			} 
			return null;
		}

		/// <summary>
		/// Instantiates the damage GameObject that travels between enemies.
		/// </summary>
		/// <param name="collider"></param>
		/// <param name="source"></param>
		void InstantiateFromSource(Collider collider, Vector3 source)
		{
			var effect = Instantiate(
				damagePrefab,
				collider.transform.position,
				Quaternion.identity);
			currentPosition = source;
		}

		public virtual void SetParameters(GameObject parent, float baseDamage, float damageRatio, float radius, float duration)
		{
			this.parent = parent;
			currentPosition = parent.transform.position;
			this.r = radius;
			this.damage = baseDamage;
			this.damageRatio = damageRatio;
		}

		void OnDrawGizmos()
		{
			Gizmos.DrawWireSphere(currentPosition, r);
		}
	}
}
