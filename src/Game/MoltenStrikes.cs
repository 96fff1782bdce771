/*
 * Makes every hit its owner deals fire damage. On a successful chance roll against a target with a
 * CharController, it flashes the passive's effect, gives the target a MoltenStrikesFlame buff
 * holding a computed damage value and the burn time, and spawns a flame prefab on the target.
 */
using Game.Core;
using Common.Util;
using Game.Util;
using Game.Skill;
using Game.Gameplay;
using Common;
using UnityEngine;

namespace Game
{
    namespace Buff
    {
        public class MoltenStrikes : Passive
        {
            private GameObject flamingEffect;
            private float chance;
            private float damageToAdd;
            private float flamingDamageRatio;
            private float flamingDuration;

            /// <summary>
            /// Expects at least five values in this order: duration, chance, flat flame damage,
            /// flame damage ratio and flame duration.
            /// </summary>
            public MoltenStrikes(params float[] a) : base("Buffs/Effects/MoltenStrike")
            {
                duration = a[0];
                chance = a[1];
                damageToAdd = a[2];
                flamingDamageRatio = a[3];
                flamingDuration = a[4];
                buffText = "MoltenStrikes";
                flamingEffect = ResourceUtil.Load<GameObject>("Buffs/Effects/MoltenStrikeFlame");
            }

            public override Damage OnDealDamage(GameObject o, GameObject h, Damage d)
            {
                // The type is changed before the roll, so the returned damage is fire even when no
                // flame is applied.
                d.type=DamageType.FIRE;
                if(RandomUtil.Chance(chance))
                {
                    CharController chr = h.GetComponent<CharController>();
                    if(chr != null)
                    {
                        ActivateEffect();
                        // The flame damage comes from the attacker o through the shared damage
                        // formula, computed as physical damage, and only its number is passed to
                        // the buff.
                        var tmpDamage = Skill.Skill.CalculateDamage(o, damageToAdd, flamingDamageRatio, DamageType.PHYSICAL).value;
                        chr.GetBuffController().AddBuff("MoltenStrikesFlame",new float[]{tmpDamage,flamingDuration});
                        var gotBleeded = InstantiatePrefab(flamingEffect, h.transform);
                    }
                }
                return d;
            }
        } //End of MoltenStrikes
    } // End of namespace Buff
} // End of namespace Game
