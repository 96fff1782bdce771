/*
 * A wander state that sets wanderTimer to 30 after the default OnEnter runs.
 */
namespace Game.AI
{
    using UnityEngine;
    using Common.FiniteStateMachine;
    using Common.ObjectManager;
    using Game.Gameplay;

    public class PhaseShifterWander : DefaultWanderState
    {
		public override void OnEnter()
		{
			base.OnEnter();
			wanderTimer = 30;
		}
    }
}
