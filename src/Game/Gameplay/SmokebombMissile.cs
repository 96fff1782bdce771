/*
 * On explosion, gives TARGET_MISDIRECTION for mSightDebuffDuration seconds to every collider in a
 * sphere that shares this missile's tag and has a CharController. It then spawns the impact effect
 * and calls OnExplode.
 */
using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
    public class SmokebombMissile : Missile
    {
        private float mSightDebuffDuration = 3.0f;
        private float mForgetDuration = 3.0f;

        protected override void Explode()
        {
            Transform my_transform = transform;
            Vector3 position = my_transform.position;
            // The sphere's radius is mForgetDuration, so at 3.0 it reaches three units.
            Collider[] hitColliders = Physics.OverlapSphere(position, mForgetDuration);
            foreach (Collider collider in hitColliders)
            {
                if (collider.tag == tag)
                {
                    GameObject go = collider.gameObject;
                    CharController charController = go.GetComponent<CharController>();
                    if (charController != null)
                    {
                        charController.GetBuffController().AddBuff(EffectIDs.TARGET_MISDIRECTION, new float[1] { mSightDebuffDuration });
                    }
                }
            }
            SpawnImpactEffect();
            OnExplode();
        }
    }
}
