using UnityEngine;

namespace Game.AI
{
	/// <summary>
	/// The reaper boss's fight: it chases and swings its melee attack; once specialAttackTime has
	/// passed it stands and fires its burst projectile, then teleports next to the player and
	/// starts over with the melee.
	/// </summary>
	public class ReaperAttackState : AttackState
	{
		/// <summary>
		/// Values index key.CombatController.Attacks, so their order must match the array built in
		/// ReaperBoss.SetupAttacks.
		/// </summary>
		private enum Attack
		{
			Melee,
			BurstProjectile,
			Teleport
		}

		public float specialAttackTime = 6f;

		private Attack curAttack;
		private float attackTimer;
		private bool attackStarted;

		public override void OnEnter()
		{
			SetAttack(Attack.Melee);
		}

		private void SetAttack(Attack attack)
		{
			attackTimer = 0;
			attackStarted = false;
			curAttack = attack;
			key.CombatController.QueueAttackIfNoneActive(key.CombatController.Attacks[(int)curAttack]);
		}

		private void StartAttack()
		{
			key.StartAttack(key.CombatController.Attacks[(int)curAttack]);
			attackStarted = true;
		}

		public override void OnUpdate()
		{
			if (key.target == null)
			{
				stateMachine.RevertToPrevious();
				return;
			}
			attackTimer += Time.deltaTime * key.UpdateInterval;
			Vector3 diff = key.target.transform.position - key.transform.position;
			bool attackActive = key.CombatController.CurrentAttack.IsActive();

			switch (curAttack)
			{
				case Attack.Melee:
					if (!attackActive && attackTimer >= specialAttackTime)
					{
						key.StopMovement();
						SetAttack(Attack.BurstProjectile);
					}
					else if (diff.magnitude < (key as ReaperBoss).melee.maxAttackRange)
					{
						key.StopMovement();
						key.SetTurnTarget(diff);
						if (key.CanAttack())
						{
							StartAttack();
						}
					}
					else if (!attackActive || key.CombatController.CurrentAttack.allowMovementWhileActive)
					{
						if (key.TargetHasMoved() || !key.IsMoving())
						{
							key.Move(key.target.transform.position);
						}
					}
					break;
				case Attack.BurstProjectile:
					key.StopMovement();
					key.SetTurnTarget(diff);
					if (!attackStarted)
					{
						if (key.CanAttack())
						{
							StartAttack();
						}
					}
					else if (!attackActive)
					{
						SetAttack(Attack.Teleport);
						StartAttack();
					}
					break;
				case Attack.Teleport:
					if (!attackActive)
					{
						SetAttack(Attack.Melee);
					}
					break;
			}
		}
	}
}
