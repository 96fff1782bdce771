/*
 * Each Apply adds a MeteorStrikeAction component to the owner and passes it the prefab loaded in
 * the constructor plus the skill level.
 */
using UnityEngine;
using Game.Core;
using Common.Util;

namespace Game.Skill
{
    /// <summary>
    /// 陨石术
    /// </summary>
    public class MeteorStrike : SkillEffectBase
    {
        private GameObject _effectPrefab;

        public MeteorStrike()
        {
            // The load runs per instance, so every MeteorStrike constructed performs its own load.
            _effectPrefab = ResourceUtil.Load<GameObject>("xarrow_c_yj_007", false);
        }

        public override bool Apply(SkillLevel skillLevel, GameObject owner)
        {
            var action = owner.AddComponent<MeteorStrikeAction>();
            action.SetParams(_effectPrefab, skillLevel);
            return true;
        }
    }
}
