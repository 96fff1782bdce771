/*
 * Once triggered, this trap shakes the camera, then pulses poison damage around itself for
 * activeTime seconds before killing itself.
 */
using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
    public class PoisonTrap : TrapBase
    {
        public float activeTime = 3f;
        public float tickTime = 1f;

        /// <summary>
        /// Starting at negative infinity makes the first pulse fire on the first triggered frame;
        /// with the defaults, pulses land near 0, 1 and 2 s and the trap dies at 3 s.
        /// </summary>
        private float lastActiveTime = float.NegativeInfinity;

        void Update()
        {
            // An untriggered trap only checks its lifetime, while a triggered one pulses every
            // tickTime seconds until activeTime has passed.
            if (!hasTriggered)
                CheckLifeTime();
            else if ((Time.time - lastTriggerTime) >= activeTime)
                Kill(false);
            else if ((Time.time - lastActiveTime) >= tickTime)
                DoDamage();
        }

        protected override void OnTrigger(Collider collider)
        {
            PlayerExtension.GetCameraControl(GameManagerBase.GetInstance()).CameraShake(0.5f, 0.3f);
        }

        private void DoDamage()
        {
            Object.Instantiate(explosionPrefab, transform.position, transform.rotation);

            GetTargets(targets);

            foreach (Collider collider in targets)
            {
                OnActivation(collider);
            }

            lastActiveTime = Time.time;
        }

        protected override void OnActivation(Collider col)
        {
            TakeDamage(col);
            AddBuff(col, Game.Buff.BuffName.poison,
                new[] { damage.value, duration });
        }
    }
}
