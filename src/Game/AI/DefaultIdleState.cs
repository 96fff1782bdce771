/*
 * Idle state that waits a random time before wandering. It switches to attack as soon as attack
 * conditions hold and the AI manager allows attacking the player.
 */
using UnityEngine;
using Common.FiniteStateMachine;

namespace Game.AI
{
    public class DefaultIdleState : FSMState<BaseAI, AISTATES>

    {
        private float _timer;

        public override AISTATES StateId
        {
            get { return AISTATES.IDLE; }
        }

        public override void OnEnter()
        {
            // Example: a draw of 0 sends the AI to wander on the first update in which no attack
            // is possible.
            _timer = Random.Range(0f, 7f);
            key.Idle();
        }

        public override void OnUpdate()
        {
            // can attack?
            if (key.AttackConditionsMet() && AIManager.GetInstance().MayCurrentlyAttackPlayer(key))
            {
                AISTATES goToAttack = stateMachine.ChangeState(AISTATES.ATTACK);
            }
            else
            {
                // countdown will take us to wander state
                if (_timer <= 0)
                {
                    AISTATES goToWander = stateMachine.ChangeState(AISTATES.WANDER);
                }
                else
                {
                    // Counts down only while no attack is possible.
                    _timer -= Time.deltaTime;
                }
            }
        }
    }
}
