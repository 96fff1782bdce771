using UnityEngine;
using Common.Item;
using Common.Util;
using Game.FX;

namespace Game.Core
{
	/// <summary>
	/// The hero's body: it walks where the joystick points (GameManagerBase's InputManager), turns
	/// toward its targets, dashes to the nearest enemy, plays the hero's animations and holds the
	/// attack camera offset. It stays still until Spawn.
	/// </summary>
	public class PlayerController : CharController
	{
		public float movementSpeed = 5f;
		public float turnSpeed = 720f;
		/// <summary>How far the hero dashes to reach an enemy out of the attack's range.</summary>
		public float dashRange = 6f;
		public float dashDuration = 0.25f;

		private float movementSpeedScale = 1f;
		private bool spawned;
		private bool dashing;
		private float dashEndTime;
		private DashController dashController;
		private Vector3 lookDirection;

		private AnimationCurve attackCameraCurve;
		private float attackCameraStartTime;
		private Vector3 cameraViewOffset;
		private CameraControl cameraControl;

		public bool Spawned
		{
			get { return spawned; }
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			dashController = GetComponentInChildren<DashController>();
			lookDirection = transform.forward;
			// Input moves the hero only once it is spawned.
			DisableMovement();
			DisableSkillUse();
		}

		/// <summary>
		/// Lets the hero move and act (once); shown tells whether its object is in the scene yet.
		/// </summary>
		public void Spawn(bool shown)
		{
			if (!spawned)
			{
				spawned = true;
				EnableMovement();
				EnableSkillUse();
			}
			if (shown && animator != null)
			{
				animator.SetBool(animationHashes.Dead, false);
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (dashing && Time.time >= dashEndTime)
			{
				CancelDash();
			}
			Vector3 axis = Vector3.zero;
			GameManagerBase manager = GameManagerBase.GetInstance();
			if (manager != null && manager.InputManager != null && spawned)
			{
				axis = manager.InputManager.GetWorldSpaceAxis();
			}
			if (axis.sqrMagnitude > 0 && IsMovementEnabled() && !dashing)
			{
				MoveRelative(axis);
			}
			else if (animator != null)
			{
				animator.SetFloat(animationHashes.MovementSpeed, 0);
			}
			if (lookDirection.sqrMagnitude > 0)
			{
				Quaternion target = Quaternion.LookRotation(lookDirection);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, target, turnSpeed * Time.deltaTime);
			}
			UpdateAttackCamera();
		}

		/// <summary>
		/// Walks one frame's step along the direction (its length up to 1 scales the speed) and
		/// turns the hero to face it.
		/// </summary>
		public void MoveRelative(Vector3 direction)
		{
			direction.y = 0;
			float amount = Mathf.Clamp01(direction.magnitude);
			if (amount <= 0)
			{
				return;
			}
			direction.Normalize();
			Vector3 step = direction * movementSpeed * movementSpeedScale * amount * Time.deltaTime;
			transform.position += step;
			LookAt(direction, false);
			if (animator != null)
			{
				animator.SetFloat(animationHashes.MovementSpeed, amount * movementSpeedScale);
			}
		}

		/// <summary>
		/// Turns the hero toward the direction: at once when immediate, else at turnSpeed.
		/// </summary>
		public void LookAt(Vector3 direction, bool immediate)
		{
			direction.y = 0;
			if (direction.sqrMagnitude <= 0)
			{
				return;
			}
			lookDirection = direction.normalized;
			if (immediate)
			{
				transform.rotation = Quaternion.LookRotation(lookDirection);
			}
		}

		public override void ModifyMovementSpeed(float movementSpeedFactor)
		{
			movementSpeedScale *= movementSpeedFactor;
		}

		/// <summary>
		/// Turns toward the nearest enemy within range and the cone (degrees to each side).
		/// </summary>
		public void AutoAim(float range, float coneAngle)
		{
			GameObject enemy = FindNearestEnemy(range, coneAngle);
			if (enemy != null)
			{
				LookAt(enemy.transform.position - transform.position, true);
			}
		}

		/// <summary>
		/// Dashes to the nearest enemy when none stands in the current attack's range but one
		/// stands within dashRange; true if the hero dashes.
		/// </summary>
		public bool DashToNearestEnemy()
		{
			if (dashing || !IsMovementEnabled())
			{
				return false;
			}
			PlayerCombatController combat = GetComponent<PlayerCombatController>();
			float attackRange = combat != null && combat.CurrentAttack != null ? (float)combat.CurrentAttack.damageRange : 0f;
			if (FindNearestEnemy(attackRange, 180) != null)
			{
				return false;
			}
			GameObject enemy = FindNearestEnemy(dashRange, 180);
			if (enemy == null)
			{
				return false;
			}
			Vector3 toEnemy = enemy.transform.position - transform.position;
			toEnemy.y = 0;
			LookAt(toEnemy, true);
			dashing = true;
			dashEndTime = Time.time + dashDuration;
			StartAttackMovement(AnimationCurve.Linear(0, 0, 1, 1), Mathf.Max(0, toEnemy.magnitude - attackRange * 0.5f), dashDuration);
			if (dashController != null)
			{
				dashController.Activate();
			}
			if (animator != null)
			{
				animator.SetBool(animationHashes.IsDashing, true);
			}
			return true;
		}

		public void CancelDash()
		{
			if (!dashing)
			{
				return;
			}
			dashing = false;
			if (dashController != null)
			{
				dashController.Deactivate();
			}
			if (animator != null)
			{
				animator.SetBool(animationHashes.IsDashing, false);
			}
		}

		private GameObject FindNearestEnemy(float range, float coneAngle)
		{
			GameObject nearest = null;
			float best = range;
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(Constants.ENEMY_TAG))
			{
				Vector3 diff = enemy.transform.position - transform.position;
				diff.y = 0;
				float distance = diff.magnitude;
				if (distance > best || Vector3.Angle(diff, transform.forward) > coneAngle)
				{
					continue;
				}
				CombatController combat = enemy.GetComponent<CombatController>();
				if (combat != null && !combat.IsAlive())
				{
					continue;
				}
				best = distance;
				nearest = enemy;
			}
			return nearest;
		}

		/// <summary>
		/// Puts the weapons' animation sets on the hero's Animator (NONE off hand: none).
		/// </summary>
		public void SetWeaponType(WEAPON_TYPE mainHand, WEAPON_TYPE offHand)
		{
			AnimationOverride animationOverride = model != null ? model.GetComponentInChildren<AnimationOverride>() : null;
			if (animationOverride != null && animator != null)
			{
				animationOverride.SetAnimations(animator, (int)mainHand, offHand == WEAPON_TYPE.NONE ? -1 : (int)offHand);
			}
		}

		/// <summary>
		/// The camera's view moves along the hero's forward by the curve's value while an attack
		/// plays (the curve runs over its own keys' time).
		/// </summary>
		public void SetAttackCameraOffset(AnimationCurve curve)
		{
			if (cameraControl == null)
			{
				cameraControl = this.GetCameraControl();
				if (cameraControl != null)
				{
					cameraViewOffset = cameraControl.vViewOffset;
				}
			}
			attackCameraCurve = curve;
			attackCameraStartTime = Time.time;
		}

		private void UpdateAttackCamera()
		{
			if (attackCameraCurve == null || cameraControl == null || attackCameraCurve.length == 0)
			{
				return;
			}
			float t = Time.time - attackCameraStartTime;
			cameraControl.vViewOffset = cameraViewOffset + transform.forward * attackCameraCurve.Evaluate(t);
			if (t >= attackCameraCurve[attackCameraCurve.length - 1].time)
			{
				cameraControl.vViewOffset = cameraViewOffset;
				attackCameraCurve = null;
			}
		}

		/// <summary>
		/// The hero has its skills' animations (WHIRLWIND to DODGE_ROLL, which its skill actions
		/// play) and the hit; dodge, block, engage and taunt it has not (the enemies' AI plays
		/// engage).
		/// </summary>
		public override bool HasAnimation(CharacterAnimations charAnim)
		{
			switch (charAnim)
			{
			case CharacterAnimations.DODGE:
			case CharacterAnimations.BLOCK:
			case CharacterAnimations.ENGAGE:
			case CharacterAnimations.TAUNT:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the Animator trigger named after the animation (GET_HIT -> "getHit"), at the attack speed.
		/// </summary>
		public override void PlayAnimation(CharacterAnimations charAnim, float attackSpeed = 1.0f, bool mainHand = true)
		{
			if (animator == null)
			{
				return;
			}
			if (charAnim == CharacterAnimations.GET_HIT)
			{
				animator.SetTrigger(animationHashes.GetHit);
				return;
			}
			animator.SetFloat(animationHashes.AttackSpeed, attackSpeed);
			animator.SetBool(animationHashes.AttackHand, mainHand);
			animator.SetTrigger(charAnim.ToString());
		}

		/// <summary>
		/// The hero falls and its object leaves the floor; the game manager takes a missing hero
		/// for its death.
		/// </summary>
		public override void Die()
		{
			CancelDash();
			base.Die();
			Destroy(gameObject);
		}
	}
}
