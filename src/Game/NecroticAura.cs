/*
 * Gives melee hits a chance to weaken the target's armor. On success against a target with a
 * CharController, it flashes the passive effect, spawns an armor effect on the target and adds a
 * NecroticAuraArmor buff, leaving the dealt damage unchanged.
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
        public class NecroticAura : Passive
        {
            private GameObject resist;
            private float reducedArmor,armorRatio,refreshTime,chance;

            /// <summary>
            /// Expects these values in order: duration, armor reduction, its ratio, buff refresh
            /// time and chance.
            /// </summary>
            public NecroticAura(params float[] a) : base("Buffs/Effects/NecroticAuraEffect")
            {
                duration = a[0];
                reducedArmor = a[1];
                armorRatio = a[2];
                refreshTime = a[3];
                chance = a[4];
                resist = ResourceUtil.Load<GameObject>("Buffs/Effects/NecroticAuraOnArmorEffect");
            }

            public override Damage OnDealDamage (GameObject o, GameObject h, Damage d)
            {
                if (h != null)
                {
                    if (d.isMelee)
                    {
                        if (RandomUtil.Chance(chance))
                        {
                            CharController chr = h.GetComponent<CharController>();
                            if (chr != null)
                            {
                                ActivateEffect();
                                var tmpEffect = InstantiatePrefab(resist, h.transform);
                            	// The armor amount is computed through the attacker's damage
                            	// formula as poison damage. The second entry is the buff's refresh
                            	// time.
                            	chr.GetBuffController().AddBuff("NecroticAuraArmor", new float[]{Skill.Skill.CalculateDamage(o, reducedArmor, armorRatio, DamageType.POISON).value, refreshTime});
                            }
                        }
                    }
                }
                return d;
            }
        }
    }
}
