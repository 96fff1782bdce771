/*
 * Runs an electric shield on a repeating cycle of duration plus gap seconds, driven from OnTick.
 * The phase is game time plus a static offset shared by all instances, held at zero while the
 * holder is spawning. For the first duration seconds of each cycle the effect is in its warning
 * state, with its collider off and the holder's normal block stats. The effect becomes visible
 * warning_time seconds before that part ends. For the remaining gap seconds the shield is on, its
 * collider is enabled and blocking is forced to certain and unlimited. On the first tick, the
 * effect's stun trigger is set up from the skill level.
 */
using Common;
using Common.ObjectManager;
using Common.Util;
using Game.Core;
using Game.Gameplay;
using Game.Skill;
using System;
using UnityEngine;

namespace Game
{
    namespace Buff
    {
        public class PeriodicShield : BaseBuff
        {
            /// <summary>
            /// Hides base.duration, which the constructor sets to infinity. This field is the
            /// length of the warning part of each cycle.
            /// </summary>
            float duration;
            float gap;
            float current_period_ref;
            float base_block_chance;
            float base_block_value;
            float pre_warning_time;
            CombatController player_combat;
            ElectricShieldEffect shield_animator;
            SkillLevel level_data;
            float warning_time = 1.4f;

            public PeriodicShield(SkillLevel data)
            {
                base.duration = float.PositiveInfinity;
                base.effectPrefab = ResourceUtil.Load<GameObject>("Buffs/Effects/ElectricShield");

                // assumes following entries are avaliable in additional params
                duration = (float)Convert.ToSingle(data.additionalParams["duration"]);
                gap = (float)Convert.ToSingle(data.additionalParams["gap"]);
                pre_warning_time = (float)Convert.ToSingle(data.additionalParams["pre_warning_time"]);
                this.level_data = data;
            }

            /// <summary>
            /// Static, so a stun shift made by one instance moves the cycle of every instance.
            /// </summary>
            static float time_stamp_start = 20000.0f;

            public override void OnApply(CharController cCtrl)
            {
                base_block_chance = (float)Convert.ToSingle(cCtrl.GetComponent<CombatController>().BlockChance);
                base_block_value = (float)Convert.ToSingle(cCtrl.GetComponent<CombatController>().BlockValue);
                player_combat = cCtrl.GetComponent<CombatController>();
                // The effect object must exist here, as it must for OnTick and the first-tick
                // setup.
                shield_animator = thisObject.GetComponent<ElectricShieldEffect>();
            }

            void RemoveTillWarningTimeBehaviour(CharController cCtrl)
            {
                DamageTriggerWithStun thr = thisObject.GetComponent<DamageTriggerWithStun>();
                // The trigger's damage is lightning damage from the skill level's base damage and
                // ratio, and its stun lasts pre_warning_time.
                Damage skillDamage = Skill.Skill.CalculateDamage(cCtrl.gameObject, (float)Convert.ToSingle(level_data.baseDamage), (float)Convert.ToSingle(level_data.damageRatio), DamageType.LIGHTNING);
                if (ObjectManagerHub.Instance.CombatStatus.mPlayer != null)
                {
                    if (ObjectManagerHub.Instance.CombatStatus.mPlayer.CombatController != null)
                    {
                        // Divided by the current player's bonus damage when a current player
                        // exists; otherwise left as calculated.
                        skillDamage.value /= ObjectManagerHub.Instance.CombatStatus.mPlayer.CombatController.DamageOutMultiplier;
                    }
                }
                thr.damage = skillDamage;
                thr.stunTime = pre_warning_time;
                thr.screenShakeIntensity = 0.35f;
                thr.effectPrefab = ResourceUtil.Load<GameObject>("Buffs/StunEffect");
            }

            bool removing_till_warningtime = false;

            public override void OnTick(CharController cCtrl)
            {
                if (removing_till_warningtime == false)
                {
                    RemoveTillWarningTimeBehaviour(cCtrl);
                    removing_till_warningtime = true;
                }
                base.OnTick(cCtrl);
                // While stunned with the previous tick's phase in the first part of the cycle, the
                // offset is pulled back by the frame time so the cycle pauses, but never past the
                // start of the current cycle. For example, with offset 20000, time 10, period 8
                // and a 0.02 frame, abs_time 20010 aligns to 20008 and becomes 20009.98, and the
                // offset becomes 19999.98.
                if (cCtrl.IsStunned() && current_period_ref % (duration + gap) <= duration)
                {
                    float abs_time = time_stamp_start + Time.time;
                    float aligned_time = abs_time - (abs_time % (duration + gap));
                    abs_time = Mathf.Max(abs_time - Time.deltaTime, aligned_time);
                    time_stamp_start = abs_time - Time.time;
                }
                if (cCtrl.IsSpawning())
                {
                    current_period_ref = 0.0f;
                }
                else
                {
                    current_period_ref = Time.time + time_stamp_start;
                }
                // With duration 5, gap 3 and warning_time 1.4, phases below 3.6 hide the effect,
                // 3.6 to 5 show the warning, and 5 to 8 show the active shield.
                current_period_ref = current_period_ref % (duration + gap);
                if (current_period_ref >= duration - warning_time)
                {
                    if (thisObject.activeSelf == false)
                    {
                        // Block stats are captured again as the effect appears, before the active
                        // part overrides them. This way the values restored in the warning part
                        // follow changes to the holder's stats.
                        base_block_chance = (float)Convert.ToSingle(player_combat.BlockChance);
                        base_block_value = (float)Convert.ToSingle(player_combat.BlockValue);
                        thisObject.SetActive(true);
                    }
                }
                else
                {
                    if (thisObject.activeSelf == true)
                    {
                        thisObject.SetActive(false);
                    }
                }
                if (current_period_ref < duration) // warning
                {
                    shield_animator.SetState(ElectricShieldEffect.State.Warning);
                    thisObject.collider.enabled = false;
                    player_combat.BlockChance = (float)Convert.ToSingle(base_block_chance);
                    player_combat.BlockValue = (float)Convert.ToSingle(base_block_value);
                }
                else
                {
                    shield_animator.SetState(ElectricShieldEffect.State.On);
                    thisObject.collider.enabled = true;
                    player_combat.BlockChance = (float)Convert.ToSingle(1.0f);
                    player_combat.BlockValue = (float)Convert.ToSingle(float.MaxValue);
                }
            }
        }
    }
}
