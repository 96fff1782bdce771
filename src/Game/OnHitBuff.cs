/*
 * Base for buffs that, on a chance roll each time the holder deals damage, run a subclass effect
 * sized from the hit and show a particle burst. OnApply caches the holder's CombatController and
 * the effect's particle systems. OnDealDamage rolls the chance, recreates the effect on the
 * attacker if it is gone, calls OnHitEffect and emits one particle from each system.
 */
using Common;
using Common.Util;
using Game.Audio;
using Game.Core;
using Game.Skill;
using Game.Util;
using UnityEngine;

namespace Game
{
    namespace Buff
    {
        public abstract class OnHitBuff : BaseBuff
        {
            private CombatController cCtrl;
            private float hitEffect;
            private float hitScaleValue;
            private float chance;
            private ParticleSystem [] allChildren;

            public OnHitBuff(string s, params float[] a)
            {
                effectPrefab = ResourceUtil.Load<GameObject>(s);
                duration = a[0];
                hitEffect = a[1];
                hitScaleValue = a[2];
                chance = a[3];
            }
            public abstract void OnHitEffect(float effectValue, CombatController which);
            public override void OnApply(CharController cc)
            {
                cCtrl = cc.GetComponent<CombatController>();
                allChildren = thisObject.GetComponentsInChildren<ParticleSystem>(true);
            }
            public override Damage OnDealDamage(GameObject o, GameObject h, Damage d)
            {
                bool tmpApplicable = RandomUtil.Chance(chance);
                if (tmpApplicable)
                {
                    bool missingEffect = thisObject == null;
                    if (missingEffect)
                    {
                        thisObject = InstantiatePrefab(effectPrefab, o.transform);
                        // Re-read because the new instance has its own particle systems. Inactive
                        // children are included.
                        allChildren = thisObject.GetComponentsInChildren<ParticleSystem>(true);
                    }
                    // The value is a flat part plus a scaled part of the hit. With hitEffect 5,
                    // hitScaleValue 0.1 and a 200 damage hit, OnHitEffect receives 25.
                    OnHitEffect(hitEffect + d.value * hitScaleValue, cCtrl);
                    for (var j = 0; j < allChildren.Length; j++)
                    {
                        allChildren[j].Emit(1);
                    }
                }
                return d;
            }
        }
    }
}
