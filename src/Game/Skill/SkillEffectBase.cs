using System.Collections.Generic;
using UnityEngine;

namespace Game.Skill
{
	/// <summary>
	/// What a skill does when it is used: one shared instance per effect (SkillEffectCache), run
	/// with the level of the skill that uses it.
	/// </summary>
	public abstract class SkillEffectBase
	{
		/// <summary>Reused list for target lookups.</summary>
		protected List<Collider> TargetsInAoe = new List<Collider>(10);

		/// <summary>Runs the effect; false when it could not (then the skill is not spent).</summary>
		public abstract bool Apply(SkillLevel level, GameObject caster);

		public virtual bool CanCast(SkillLevel level, GameObject caster)
		{
			return true;
		}

		public virtual bool CheckTarget(SkillLevel level, GameObject caster)
		{
			return true;
		}

		public virtual void ApplyWithTargets(SkillLevel level, int damageType, GameObject caster, GameObject target)
		{
		}

		public virtual void Disable(SkillLevel level, GameObject caster)
		{
		}
	}
}
