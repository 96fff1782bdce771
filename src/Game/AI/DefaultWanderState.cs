/*
 * Wander state that keeps the AI wandering for a random time, then returns to the machine's
 * default state unless an attack becomes allowed first.
 */
using UnityEngine;
using Common.FiniteStateMachine;
using Game.Gameplay;

namespace Game.AI
{
    public class DefaultWanderState : FSMState<BaseAI, AISTATES>
    {
        // Wander length in seconds randomized between 5 and 10
        protected float wanderTimer;

        public override AISTATES StateId
        {
            get { return AISTATES.WANDER; }
        }

        public override void OnEnter()
        {
            wanderTimer = Random.Range(5f, 10f);
            key.Wander();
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
                // Example: a draw of 7.3 means TransitionToDefault runs on the first update after
                // 7.3 seconds of frame time, counted only while no attack was possible.
                if (wanderTimer <= 0)
                {
                    stateMachine.TransitionToDefault();
                }
                else
                {
                    wanderTimer -= Time.deltaTime;
                }
            }
        }
    }
}
