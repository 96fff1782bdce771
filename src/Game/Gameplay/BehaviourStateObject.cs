using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// An object of the level driven by states (a barrier, a prop, a cutscene part): triggers and
    /// encounters apply a state, and each kind reacts to it in OnStateChanged.
    /// </summary>
    public class BehaviourStateObject : MonoBehaviour
    {
        protected BehaviourState state;

        /// <summary>The object of the level this behaviour works on (set on the prefab).</summary>
        public Object referencedObject;

        public void ApplyState(BehaviourState newState)
        {
            state = newState;
            OnStateChanged();
        }

        protected virtual void OnStateChanged()
        {
        }
    }
}
