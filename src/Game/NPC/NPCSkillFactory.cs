/*
 * Turns NPC skill entries from the "JSON/Skills/NPCs" blueprint into NPCSkill objects. Each
 * NPCSkill resolves its effect by name through SkillEffectCache and tracks its cooldown against
 * Time.fixedTime.
 */
using UnityEngine;
using System;
using Game.Core.Attacks;
using Game.Core;
using Game.Skill;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Blueprint;
using Blueprint.Factory;

namespace Game.NPC
{
    [Serializable]
    public class NPCSkillInfo : BlueprintBase {
        public SkillType skillType;
        public string skillEffect;
        public SkillLevel values;
    }

    public class NPCSkill {
        private SkillEffectBase skillEffect;
        private SkillLevel skillLevel;
        private SkillType skillType;
        /// <summary>
        /// Starting at negative infinity makes the remaining cooldown 0, so a new skill is usable
        /// at once.
        /// </summary>
        private float lastCastTime = float.NegativeInfinity;

        public NPCSkill(NPCSkillInfo info) {
            skillLevel = info.values;
            skillType = info.skillType;
            skillEffect = SkillEffectCache.FromString(info.skillEffect);
        }

        public SkillType GetSkillType() {
            return skillType;
        }
        public SkillEffectBase GetEffect() {
            return skillEffect;
        }
        public float GetMaxRange() {
            return skillLevel.maxRange;
        }
        public float GetCooldownRemaining() {
            // For example, a cast at 10 with coolDown 3 leaves 1.5 at time 11.5, and Max clamps it
            // to 0 from time 13 on.
            return Mathf.Max(0, lastCastTime + skillLevel.coolDown - Time.fixedTime);
        }
		
		public void TryActivate(GameObject gameObject) {
			if (GetCooldownRemaining() <= 0)
            {
                // The cooldown starts only when Apply returns true, so a failed apply can be tried
                // again on the next call.
                if (skillEffect.Apply(skillLevel, gameObject))
                {
                    lastCastTime = Time.fixedTime;
                }
            }
        }

        /// <summary>
        /// Applies the effect without checking or starting the cooldown.
        /// </summary>
        public void ApplyTo(GameObject gameObject) {
            skillEffect.Apply(skillLevel, gameObject);
        }
    }

    public class NPCSkillFactory : BlueprintFactory {
        override public string GetBlueprintKey() {
            return "JSON/Skills/NPCs";
        }

        override protected object CreateItem(IBlueprint bs) {
            return new NPCSkill((NPCSkillInfo)bs);
        }

        override protected BlueprintBase ParseBlueprint(JObject jobject) {
            // Deserializes with the shared settings from JSONUtil.
            return jobject.ToObject<NPCSkillInfo>(Common.Util.JSONUtil.Settings);
        }
    }
}
