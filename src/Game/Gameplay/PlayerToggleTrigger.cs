using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Entering applies the mapping after toggleDelay. Leaving applies exitMapping after
    /// untoggleDelay, unless the player is back inside by then.
    /// </summary>
    public class PlayerToggleTrigger : PlayerTrigger
    {
        public BehaviourMapping[] exitMapping = new BehaviourMapping[0];

        /// <summary>
        /// Delay used to toggle the states.
        /// </summary>
        public float toggleDelay;

        /// <summary>
        /// Delay used to untoggle the states.
        /// </summary>
        public float untoggleDelay;

        private bool playerCollidedWithTrigger;
        private bool isToggling;
        private bool isUntogging;

        public override void ExecuteTrigger()
        {
            playerCollidedWithTrigger = true;
            isUntogging = false;
            // Re-entering cancels a pending exit so the exit mapping cannot fire while the player
            // is inside.
            Invoker.CancelInvoke(ExecuteUnToggleMapping);

            TriggerDelayedToggle(); // All triggers are delayed
        }

        private void OnTriggerExit(Collider collider)
        {
            if (collider.tag == "Player")
            {
                playerCollidedWithTrigger = false;
                TriggerDelayedUntoggle();
            }
        }

        /// <summary>
        /// Triggers a delayed execution of this trigger's behaviour mapping.
        /// </summary>
        private void TriggerDelayedToggle()
        {
            isToggling = true;
            InvokeDelay(ExecuteDelayedToggle, toggleDelay);
        }

        /// <summary>
        /// Triggers a delayed execution of this trigger's behaviour exit mapping.
        /// </summary>
        private void TriggerDelayedUntoggle()
        {
            if (isUntogging)
                return;

            // While a toggle is still pending, the exit is deferred. ExecuteDelayedToggle
            // schedules it if the player has already left.
            if (isToggling)
                return;
            
            isUntogging = true;
            InvokeDelay(ExecuteUnToggleMapping, untoggleDelay);
        }

        /// <summary>
        /// Execute a delayed toggle. This method handles player
        /// leaving the trigger before the trigger is executed.
        /// </summary>
        private void ExecuteDelayedToggle()
        {
            isToggling = false;
            base.ExecuteTrigger();

            if (!playerCollidedWithTrigger)
                TriggerDelayedUntoggle(); // In case they leave before this can execute
        }

        /// <summary>
        /// Unset all behaviours associated with this trigger.
        /// </summary>
        private void ExecuteUnToggleMapping()
        {
            isUntogging = false; // we are past the point
            // Drops a stale exit if the player re-entered or a new toggle is pending.
            if (playerCollidedWithTrigger == false && isToggling == false)
                // If they got back on the trigger before this happens, discard this call.
            {
                foreach (BehaviourMapping mapping in exitMapping)
                {
                    mapping.obj.ApplyState(mapping.state);
                }
            }
        }

        /// <summary>
        /// Invoke an action. If a delay has been provided, then it is used.
        /// Otherwise is directly executed.
        /// </summary>
        private void InvokeDelay(System.Action action, float delay)
        {
            // A delay of zero or less runs the action immediately, inside the current call.
            if (delay > 0)
            {
                Invoker.Invoke(action, delay);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Cancels pending callbacks so they don't run after this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            Invoker.CancelInvoke(ExecuteDelayedToggle);
            Invoker.CancelInvoke(ExecuteUnToggleMapping);
        }
    }
}
