using System;
using Common.FiniteStateMachine;

namespace Game.AI
{
    /// <summary>
    /// Base class for FSM based AI
    /// </summary>
    public abstract class FSMBase<T> : BaseAI
    {
        #region Protected members

        /// <summary>Handles the lifetime of the AI's current state</summary>
        protected FiniteStateMachine<BaseAI, T> stateMachine2;

        #endregion

        #region Virtual functions

        protected override void OnAwake()
        {
            // Created before SetupFSM so subclasses can add their states to it.
            stateMachine2 = new FiniteStateMachine<BaseAI, T>(this);
            SetupFSM();
        }

        /// <summary>To be overridden by child, to add states required</summary>
        protected virtual void SetupFSM()
        {
            // Subclasses must override; the base throws so a missing setup fails in Awake.
            throw new Exception("Something's up with the AI state machine");
        }

        protected override void Start()
        {
            base.Start();
            // Enters the default state once base start-up is done.
            stateMachine2.TransitionToDefault();
        }

        protected override void OnUpdate()
        {
            if (PlayerExtension.GetPlayerObject(this) != null)
            {
                stateMachine2.Update();
            }
            else
            {
                // With no player the machine is not updated and is held in its default state.
                stateMachine2.TransitionToDefault();
            }
        }

        #endregion
    }
}
