/*
 * Runs an AI's combat on each state-machine tick. Entering starts a move to the target. Each
 * update then either stops, faces the target and launches a random attack whose cone holds it, or
 * chases the target when it is out of range.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.FiniteStateMachine;
using Game.Util;
using Game.Core;
using Game.Core.Attacks;
using Common.Util;

namespace Game.AI {
	public class AttackState : FSMState<BaseAI, AISTATES> {
		
		public override AISTATES StateId {
            get {return AISTATES.ATTACK;}
        }

        public override void OnEnter() {
			key.Move (key.target.transform.position);		
		}
		
		public override void OnUpdate() {
			//The target won't be emptied automatically, so check it here
			if (key.target == null) {
				stateMachine.RevertToPrevious();
				return;
			}
			//Set Target's transform as our movement direction
			if (key.TargetIsInRange()) {
				key.StopMovement();

				Vector3 hitTarget = key.target.transform.position;
				Vector3 initialPosition = this.key.transform.position;
				Vector3 diff = hitTarget - initialPosition;
				
				key.SetTurnTarget(diff);

				if (key.CanAttack()) {
					List<BaseAttack> applicableAttacks = key.GetApplicableAttacks();
					// No attack's cone holds the target yet, so keep turning toward it and retry
					// on the next tick.
					if (applicableAttacks.Count == 0) {
						return;
					}
					BaseAttack flurryAttack = RandomUtil.GetRandom<BaseAttack>(applicableAttacks);
					key.StartAttack(flurryAttack);
				}
			}
			else {
				if (!key.CombatController.CurrentAttack.IsActive() || key.CombatController.CurrentAttack.allowMovementWhileActive) {
					// Re-issue the move only when the destination is stale or the agent has
					// stopped, rather than on every tick.
					if (key.TargetHasMoved() || !key.IsMoving()) {
						//Chase our target
						key.Move(key.target.transform.position);
					}
				}
			}
		}
		
		public override void OnExit() {
		}
	}
}
