/*
 * Runs a boss beam attack that tracks the player. When the attack starts, an aim point is set 20%
 * of the way from the attacker toward the player and a ground indicator is placed there. Each
 * UpdateAttack moves that point toward the player by at most beamSpeed units per second. On the
 * hit event, a beam is spawned under the child named "BeamParent", aimed at the point, and given a
 * fire DamageTrigger that ticks every damageInterval seconds. Once beamDuration seconds have
 * passed since the hit, the beam and the indicator are destroyed.
 */
using Common;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Game.Gameplay;
using Game.UI;
using System;
using UnityEngine;

namespace Game.Core.Attacks
{
	[Serializable]
	public class ScorpionBeamAttack : BaseAttack
	{
		private float beamStartTime;

		public float beamDuration = 5f;

		public float beamSpeed = 8f;

		public float damageInterval = 0.3f;

		public string beamPrefabPath = "Prefabs/NPC/Bosses/BeamEffect";

		public string impactIndicatorPrefabPath = "Prefabs/Particles/Fire/YellowIndicator";

		private Beam beam;

		private GameObject beamPrefab;

		private Transform beamParent;

		private Vector3 beamPosition;

		private bool beamOn;

		private bool attackStarted;

		private GameObject indicatorPrefab;

		private GameObject impactIndicator;

		public override void Initialize()
		{
			base.Initialize();
			beamPrefab = ResourceUtil.Load<GameObject>(beamPrefabPath);
			Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
			Transform[] array = componentsInChildren;
			foreach (Transform transform in array)
			{
				if (transform.name == "BeamParent")
				{
					// If several children share this name, the last one in GetComponentsInChildren
					// order wins; if none match, beamParent stays null.
					beamParent = transform;
				}
			}
			indicatorPrefab = ResourceUtil.Load<GameObject>(impactIndicatorPrefabPath);
		}

		protected override void OnAttackStarted()
		{
			base.OnAttackStarted();
			beamOn = false;
			attackStarted = true;
			float playerLockStrength = 0.2f;
			// This is a linear blend of the two positions: with the attacker at (0,0,0) and the
			// player at (10,0,0), the aim point starts at (2,0,0).
			beamPosition = transform.position * (1f - playerLockStrength) + combatController.GetPlayerObject().transform.position * playerLockStrength;
			impactIndicator = UnityEngine.Object.Instantiate(indicatorPrefab, beamPosition, Quaternion.identity) as GameObject;
			// The indicator is scaled by twice damageRange, the same factor used for the beam end
			// point in OnAttackHit, so the two match in size.
			impactIndicator.transform.localScale = Vector3.one * damageRange * 2f;
			// Calling this right away moves the aim point and indicator in the same frame the
			// attack starts.
			UpdateAttack();
		}

		protected override void OnAttackHit()
		{
			// With no player, no beam is created and beamOn stays false, so the timeout branch in
			// UpdateAttack does not run.
			if (!combatController.GetPlayerObject())
			{
				return;
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(beamPrefab) as GameObject;
			gameObject.transform.parent = beamParent;
			gameObject.transform.localPosition = Vector3.zero;
			beam = gameObject.GetComponent<Beam>();
			beam.target = beamPosition;
			beamStartTime = Time.time;
			beamOn = true;
			beam.endPointTransform.localScale = damageRange * Vector3.one * 2f;
			DamageTrigger componentInChildren = beam.GetComponentInChildren<DamageTrigger>();
			Damage damage = CreateDamage();
			damage.type = DamageType.FIRE;
			componentInChildren.damage = damage;
			componentInChildren.damageIntervalSecs = damageInterval;
		}

		public override bool IsInCone(Collider attackTarget)
		{
			return true;
		}

		public override void UpdateAttack()
		{
			base.UpdateAttack();
			if (!attackStarted || !combatController.GetPlayerObject())
			{
				return;
			}
			Vector3 position = combatController.GetPlayerObject().transform.position;
			Vector3 vector = position - beamPosition;
			// The step is clamped so the point never overshoots: with beamSpeed 8 and deltaTime
			// 0.02 it moves at most 0.16 units, and it lands exactly on the player when closer
			// than that.
			vector = vector.normalized * Mathf.Min(vector.magnitude, beamSpeed * Time.deltaTime);
			beamPosition += vector;
			if ((bool)impactIndicator)
			{
				impactIndicator.transform.position = beamPosition;
			}
			if (beamOn)
			{
				beam.target = beamPosition;
				// beamStartTime is set in OnAttackHit, so the duration counts from the hit, not
				// from the attack start.
				if (Time.time >= beamStartTime + beamDuration)
				{
					beamOn = false;
					UnityEngine.Object.Destroy(beam.gameObject);
					UnityEngine.Object.Destroy(impactIndicator);
				}
			}
		}
	}
}
