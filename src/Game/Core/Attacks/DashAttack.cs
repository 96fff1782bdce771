/*
 * Runs a lunge attack. On start it can show a square impact indicator sized to damageRange. On hit
 * it detaches the indicator and asks the character controller to move along movementCurve for 1.2
 * times damageRange over movementDuration. While the lunge runs, UpdateAttack checks each frame
 * whether the player is within hitCone degrees and hitRange of the facing direction, then deals
 * damage once and pushes the player sideways and forward. Once the duration passes, the indicator
 * is recycled and the attack ends.
 */
using System;
using UnityEngine;
using Game.Gameplay;
using Common.Util;

namespace Game.Core.Attacks
{
	[Serializable]
	public class DashAttack : MeleeAttack
	{
		public AnimationCurve movementCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		public float movementDuration = 0.4f;
		public float hitRange = 3.5f;
		public float hitCone = 30f;
		public float pushBackLateralFactor = 0.5f;

		public string impactIndicatorPrefabPath = "Misc/ImpactIndicatorSquare";

		protected bool movementActive;
		protected float movementDistance;
		protected float movementStart;
		protected bool playerHit;

		GameObject impactIndicatorPrefab;
		GameObject impactIndicator;

		public bool showIndicator=false;

		private bool disableRotation;

		public override void Initialize ()
		{
			base.Initialize ();
			// Must run before OnAttackStarted, which spawns the indicator from this prefab.
			impactIndicatorPrefab = ResourceUtil.Load<GameObject>(impactIndicatorPrefabPath);
		}

		/// <summary>
		/// Rotation is locked if the base says so, or once movement was disabled during this
		/// attack.
		/// </summary>
		public override bool IsRotationLocked ()
		{
			if (!base.IsRotationLocked ()) {
				return disableRotation;
			}
			return true;
		}

		protected override void OnAttackStarted ()
		{
			base.OnAttackStarted ();
			disableRotation = false;
			// e.g. a damageRange of 5 gives a 6-unit dash, overshooting the damage range.
			movementDistance = damageRange *1.2f;
			movementStart = 0f;
			playerHit = false;
			if (impactIndicator == null) {
				if(showIndicator){
					impactIndicator = impactIndicatorPrefab.Spawn(transform.position, transform.rotation);
					impactIndicator.transform.parent = transform;
					impactIndicator.transform.localScale = Vector3.one;
					// The length is divided by the X scale because the indicator is parented to
					// the scaled transform.
					impactIndicator.GetComponent<ImpactIndicatorSquare>().SetRange(charController.Agent.radius, damageRange/transform.localScale.x);
				}
			}
		}

		protected override void OnAttackHit ()
		{
			if (impactIndicator != null) {
				impactIndicator.transform.parent = null;
			}

			charController.StartAttackMovement (movementCurve, movementDistance, movementDuration);
			movementActive = true;
			movementStart = Time.time;
		}

		protected override void OnAttackCleanup ()
		{
			base.OnAttackCleanup ();
			if (impactIndicator != null) {
				impactIndicator.Recycle();
				impactIndicator = null;
			}
		}

		protected virtual void UpdateMovement()
		{
			if (movementActive) {
				if(Time.time > movementStart + movementDuration) {
					if(active)
					{
						if (impactIndicator != null) {
							impactIndicator.Recycle();
							impactIndicator = null;
						}
						EndAttack();
					}
					active = false;
					movementActive = false;
				}
			}
		}

		public override void UpdateAttack ()
		{
			UpdateMovement();
			// playerHit limits damage to one hit per dash.
			if (movementActive == false || playerHit) {
				return;
			}
			
			GameObject target = combatController.GetPlayerObject();

			if (target != null) {
				Vector3 directionToTarget = target.transform.position - transform.position;
				float angle = Vector3.Angle(transform.forward, directionToTarget);
				if(angle <= hitCone)
				{
					if(directionToTarget.magnitude < hitRange)
					{
						Damage damage = CreateDamage();
						target.GetComponent<CombatController>().TakeDamage(damage, gameObject, true, true);
						playerHit = true;
						Vector3 pushBackDir = transform.right;
						pushBackDir.y = 0;
						Vector3 forward = transform.forward;
						forward.y = 0;
						// The lateral push is flipped when the player is on the left of the
						// facing, so it always points away from the dash line.
						if(Vector3.Cross(directionToTarget, forward).y > 0)
						{
							pushBackDir = pushBackDir * -1;
						}
						// Blends sideways and forward directions; e.g. a factor of 0.5 gives half
						// sideways, half forward.
						pushBackDir = pushBackDir * pushBackLateralFactor + transform.forward*(1-pushBackLateralFactor);
						target.GetComponent<CharController>().PushBack(pushBackDir, pushBackStrength, 2);
					}

				}
			}

		}

		protected override void EndAttack ()
		{
			base.EndAttack ();
			disableRotation = false;
		}

		protected override void OnMovementDisabled ()
		{
			base.OnMovementDisabled ();
			disableRotation = true;
		}
	}
}
