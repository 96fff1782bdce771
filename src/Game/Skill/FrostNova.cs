/*
 * Applies a frost-nova skill by adding a FrostNovaAction to the monster, configured with the skill
 * level and a prefab loaded once in the constructor.
 */
using UnityEngine;

using Common.Util;

namespace Game.Skill
{
    public class FrostNova : SkillEffectBase
    {
        private GameObject prefab;

        public FrostNova() : base()
        {
            this.prefab = ResourceUtil.Load<GameObject>("Prefabs/Effect/frostNova", false);
        }

        public override bool Apply(SkillLevel skill, GameObject monster)
        {
            // A fresh component is added on each call instead of reusing one already on the
            // monster.
            FrostNovaAction action = monster.AddComponent<FrostNovaAction>();
            action.SetParams(this.prefab, skill);
            return true;
        }
    }
}
