/*
 * Applies a frost-bite skill by attaching a FrostBiteAction to the monster and giving it an effect
 * prefab that is loaded once, when this object is built.
 */
using UnityEngine;

using Common.Util;

namespace Game.Skill
{
    public class FrostBite : SkillEffectBase
    {
        private GameObject prefab;

        public FrostBite() : base()
        {
            this.prefab = ResourceUtil.Load<GameObject>("Prefabs/Effect/frostBite", false);
        }

        public override bool Apply(SkillLevel skill, GameObject monster)
        {
            FrostBiteAction action = monster.AddComponent<FrostBiteAction>();
            action.SetParams(this.prefab, skill);
            // Success is reported unconditionally, with no check on the monster or the added
            // component.
            return true;
        }
    }
}
