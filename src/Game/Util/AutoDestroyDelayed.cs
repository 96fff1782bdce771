using UnityEngine;

namespace Game.Util
{
    /// <summary>
    /// Battle damage effects destructor. Used to destruct game objects after certain time.
    /// </summary>
    public class AutoDestroyDelayed : DisposeableEffectBase
    {
        /// <summary>
        /// Destroy the effect after [destroyDelay] seconds.
        /// </summary>
        public float destroyDelay;

        private float startTime;

        void Start()
        {
            // The delay counts from the first frame this component is active, not from when it was
            // created.
            startTime = Time.time;
        }

        void FixedUpdate()
        {
            float passedTime = Time.time - startTime;

            // A destroyDelay of zero or less destroys the object on the first FixedUpdate.
            if (passedTime >= destroyDelay)
            {
                Dispose();
            }
        }

        protected override void Dispose()
        {
            Destroy(this.gameObject);
        }
    }
}
