/*
 * Base for buffs that pulse area damage around a character while it is slowed and barred from
 * skills. OnApply records the buff holder as the damage source, then enters the state: optional
 * sounds, skill lock, slowdown and an immediate pulse. OnTick pulses again once more than
 * tickInterval seconds of fixed time have passed since the last pulse. OnExit stops the sounds and
 * undoes the slowdown and the skill lock. Subclasses supply the effect prefab, the sound triggers
 * and the damage type.
 */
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
        public abstract class MovingAEDamageBase : BaseBuff
        {
            protected float lastPulseTime;
            protected float pulseDamage;
            protected float damageRatio;
            protected float aoeRadius;
            protected SoundTriggers soundTriggers;
            protected DamageType damageType;
            private GameObject parent;
            protected float tickInterval = 0.5f;
            protected float speedModifier = 0.5f;

            /// <summary>
            /// Reads duration, flat pulse damage, damage ratio and radius from the first four
            /// values.
            /// </summary>
            public MovingAEDamageBase(params float[] a)
            {
                base.duration = a[0];
                pulseDamage = a[1];
                damageRatio = a[2];
                aoeRadius = a[3];
            }

            /// <summary>
            /// A null or empty name leaves the current effectPrefab as it is.
            /// </summary>
            protected void LoadEffect(string prefab_name)
            {
                if (!string.IsNullOrEmpty(prefab_name))
                {
                    effectPrefab = ResourceUtil.Load<GameObject>(prefab_name);
                }
            }

            /// <summary>
            /// Must run before OnApply for the entry sounds to play.
            /// </summary>
            protected void CacheSoundTriggers(GameObject obj)
            {
                soundTriggers = obj.GetComponent<SoundTriggers>();
            }

            public override void OnApply(CharController cCtrl)
            {
                parent = cCtrl.gameObject;
                OnEnter(cCtrl);
            }

            protected virtual void OnEnter(CharController cCtrl)
            {
                if (soundTriggers != null)
                {
                    soundTriggers.PlayManualSounds(cCtrl.transform.position);
                }
                cCtrl.DisableSkillUse();
                SlowMovement(cCtrl);
                DamageArea(cCtrl.transform.position, cCtrl.tag);
            }

            public override void OnExit(CharController cCtrl)
            {
                if (soundTriggers != null)
                {
                    soundTriggers.StopPlayingSounds();
                    soundTriggers = null;
                }
                RestoreMovement(cCtrl);
                cCtrl.EnableSkillUse();
            }

            public override void OnTick(CharController cCtrl)
            {
                // The comparison is strict. With a 0.5 s interval and a pulse at 10.0, a tick at
                // exactly 10.5 waits and the next later tick fires.
                if (Time.fixedTime - lastPulseTime > tickInterval)
                {
                    DamageArea(cCtrl.transform.position, cCtrl.tag);
                }
            }

            protected void SlowMovement(CharController cCtrl, bool should_remove_root = true)
            {
                cCtrl.ModifyMovementSpeed(speedModifier);
            }

            protected void RestoreMovement(CharController cCtrl)
            {
                // Passes the reciprocal of the slow factor (0.5, then 2), so the two calls only
                // pair up if speedModifier is unchanged and non-zero in between.
                cCtrl.ModifyMovementSpeed(1F / speedModifier);
            }

            protected void DamageArea(Vector3 cCtrl_pos, string cCtrl_tag)
            {
                // The timestamp is set before targets are gathered, so every pulse, including the
                // one from OnEnter, restarts the interval.
                lastPulseTime = Time.fixedTime;
                TargetHelper.GetTargets(hitColliders, aoeRadius, cCtrl_pos, cCtrl_tag, false);
                foreach (Collider col in hitColliders)
                {
                    var hitable = col.gameObject.GetComponent<Hitable>();
                    if (hitable != null)
                    {
                        // Damage is computed from parent, the holder recorded in OnApply, so
                        // OnApply must run before any pulse.
                        var isDead = hitable.TakeDamage(Skill.Skill.CalculateDamage(parent, pulseDamage, damageRatio, damageType), parent, false, false);
                    }
                }
            }
        }
    }
}
