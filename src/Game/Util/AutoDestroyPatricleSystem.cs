using UnityEngine;

namespace Game.Util
{
    /// <summary>
    /// This component will destroy the shell object if
    /// there is no particles alive.
    /// </summary>
    public class AutoDestroyPatricleSystem : AutoDisposeParticleSystem
    {
        /// <summary>
        /// Removes the whole game object, not just this component.
        /// </summary>
        protected override void Dispose()
        {
            Destroy(this.gameObject);
        }
    }
}
