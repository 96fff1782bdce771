/*
 * On entering ACTION, activates activateObjects and activateColliders and deactivates
 * deactivateObjects and deactivateColliders; on entering END it does the reverse. Each change
 * happens at once when delay is zero or less, otherwise through Invoker after delay seconds.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /** BehaviorStateObject, toggles gameobjects during BehaviorState.ACTION */
    public class ToggleBehaviour : BehaviourStateObject
    {
		// ================================================================

        public GameObject[] activateObjects;
        /// <summary>
        /// Starts as an empty array, so ToggleObjects loops over nothing when no colliders are
        /// assigned.
        /// </summary>
        public Collider[] activateColliders = new Collider[0];
        public GameObject[] deactivateObjects;
        public Collider[] deactivateColliders = new Collider[0];
        public float delay = 0.0f;

		// ================================================================

        protected override void OnStateChanged()
        {
            if(this.state == BehaviourState.ACTION)
            {
                if(this.delay <= 0)
                {
                    this.Toggle();
                }
                else
                {
					Invoker.Invoke(this.Toggle, this.delay);
                }
            }
            else if (this.state == BehaviourState.END)
            {
                if (this.delay <= 0)
                {
                    this.UnToggle();
                }
                else
                {
					Invoker.Invoke(this.UnToggle, this.delay);
                }
            }
        }

        private void UnToggle()
        {
            this.ToggleObjects(false);
        }

        private void Toggle()
        {
            this.ToggleObjects(true);
        }

        /// <summary>
        /// Passing true gives the ACTION layout and false gives the END layout. Each deactivate
        /// list is always set opposite to its activate list.
        /// </summary>
        private void ToggleObjects(bool active)
        {
            foreach (GameObject go in this.activateObjects)
            {
                go.SetActive(active);
            }

            foreach (GameObject go in this.deactivateObjects)
            {
                go.SetActive(!active);
            }

            foreach(Collider col in this.deactivateColliders)
            {
                col.enabled = !active;
            }

            foreach(Collider col in activateColliders)
            {
                col.enabled = active;
            }
        }
    }

}
