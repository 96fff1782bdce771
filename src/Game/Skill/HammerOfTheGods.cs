/*
 * Loads an effect prefab once, when the skill is built; each Apply then attaches a new
 * HammerOfTheGodsAction to the owner with that prefab and skill level.
 */
using UnityEngine;
using Game.Core;
using Common.Util;
namespace Game.Skill
{
    /// <summary>
    /// 天降神锤
    /// </summary>
    public class HammerOfTheGods : SkillEffectBase
    {
        private GameObject _effectPrefab;

        public HammerOfTheGods()
        {
            _effectPrefab = ResourceUtil.Load<GameObject>("xarrow_c_yj_009", false);
        }

        public override bool Apply(SkillLevel skillLevel, GameObject owner)
        {
            var action = owner.AddComponent<HammerOfTheGodsAction>();
            action.SetParams(_effectPrefab, skillLevel);
            // Success is reported unconditionally once the action is attached.
            return true;
        }
    }
}
