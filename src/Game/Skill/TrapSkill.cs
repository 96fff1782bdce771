using UnityEngine;
using Common.Util;
using Game.Core;

namespace Game.Skill
{
	/// <summary>
	/// Lays the trap prefab in front of the caster (LayTrapAction); the trap deals damageType.
	/// </summary>
	public abstract class TrapSkill : SkillEffectBase
	{
		protected DamageType damageType;
		private GameObject trapPrefab;

		public TrapSkill(string trapPrefabPath)
		{
			trapPrefab = ResourceUtil.Load<GameObject>(trapPrefabPath, false);
		}

		public override bool Apply(SkillLevel level, GameObject caster)
		{
			LayTrapAction layTrapAction = caster.AddComponent<LayTrapAction>();
			layTrapAction.SetParams(trapPrefab, level, damageType);
			return true;
		}
	}
}
