using Common.FiniteStateMachine;

namespace Game.AI
{
    public class DefaultAttackState : FSMState<BaseAI, AISTATES>
    {
        public override AISTATES StateId
        {
            get { return AISTATES.ATTACK; }
        }

        public override void OnEnter()
        {
            // The target is the player object for this AI.
            key.Attack(PlayerExtension.GetPlayerObject(key));
        }

        public override void OnUpdate()
        {
            key.UseSkills();

            // should we still be attacking?
            if (!AIManager.GetInstance().MayCurrentlyAttackPlayer(key))
            {
                // Losing the manager's permission sends the AI to wander rather than to the
                // default state.
                AISTATES goToWander = stateMachine.ChangeState(AISTATES.WANDER);
            }
            else if (key.DistanceToTarget() > key.disengageRange ||
                key.PlayerIsStealthed())
            {
                // Other checks for if we should not be attacking
                // (e.g., player too far away or is stealthed)
                // go to default (usually Idle)
                stateMachine.TransitionToDefault();
            }
        }

        public override void OnExit()
        {
            // Stop active combat
            key.StopAttack();
        }
    }
}
