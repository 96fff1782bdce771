/*
 * Base class for effects that dispose of themselves once they stop being in use or their particle
 * system finishes. Subclasses decide what Dispose does.
 */
using UnityEngine;

namespace Game.Util
{
    public abstract class AutoDisposeParticleSystem : DisposeableEffectBase
    {
        protected ParticleSystem particles;

        protected override void Awake()
        {
            base.Awake();

            particles = GetComponent<ParticleSystem>();

            // Without a particle system, the effect is disposed of right away during Awake.
            if(particles == null)
            {
                Common.Util.Logger.LogError("[ParticleSystemDestructor] to " + this.name + " has no particle system associated.", Common.Util.LoggerCategory.NO_CATEGORY);
                Dispose();
                return;
            }
        }

        void Update()
        {
            if(!isDisposed)
            {
                // A finished system has no live particles and a playback time past its duration.
                if(!isInUse || (particles != null && particles.IsAlive() == false &&
                    particles.time > particles.duration))
                {
                    Dispose();
                }
            }
        }
    }
}
