/*
 * A ground area effect that gives each hit a chance to set characters on fire and switches to a
 * separate damage scale near the end. It also spawns one final meteor, with a camera shake,
 * shortly before the effect expires; after that the base per-frame work stops.
 */
using UnityEngine;

using Game.Core;

namespace Game.Gameplay
{
    public class MeteorStrike : MultishardGroundAE
    {

        /********** Public Variables **********/
        public GameObject finalMeteorPrefab;
        public float burnDuration = 4.0f;
        public float finalMeteorDamageScale = 1f;
        public float finalMeteorTriggerBeforeEnd = 0f;



        float burnChance;
        bool spawnedFinalMeteor = false;



        protected override void OnDamage(GameObject target, Damage dmg)
        {
            // burnChance is set only by the six-argument SetParameters; the Burn buff receives the
            // hit's damage value and burnDuration.
            if (Common.Util.RandomUtil.Chance(burnChance))
            {
                CharController cc = target.GetComponent<CharController>();
                if (cc != null)
                {
                    cc.GetBuffController().AddBuff("Burn", new float[] { dmg.value, burnDuration });
                }
            }
        }

        protected override void OnUpdate()
        {
            // Seconds left before the effect's total duration runs out.
            float currentDuration = totalDuration - (Time.time - startTime);

            if (!spawnedFinalMeteor)
            {
                if (currentDuration < finalMeteorTriggerBeforeEnd)
                {
                    GameObject.Instantiate(finalMeteorPrefab, transform.position, Quaternion.Euler(globalParentRotation));
                    PlayerExtension.GetCameraControl(GameManagerBase.GetInstance()).CameraShake(0.5f, 0.3f, 0.4f);
                    spawnedFinalMeteor = true;
                }
            }

            // Example: totalDuration 3.2 gives 3.2 % 0.5 = 0.2, so the final scale applies once
            // 0.7 s remain.
            if (currentDuration < 0.5f + (totalDuration % 0.5f) && currentDamageScale != finalMeteorDamageScale)
            {
                currentDamageScale = finalMeteorDamageScale;
            }

            // Once the final meteor has been spawned, the base update is no longer called.
            if (!spawnedFinalMeteor)
            {
                base.OnUpdate();
            }



        }

        public void SetParameters(GameObject parent, float baseDamage, float damageRatio, float radius, float duration, float burnChance)
        {

            base.SetParameters(parent, baseDamage, damageRatio, radius, duration);
            this.burnChance = burnChance;
        }
    }
}
