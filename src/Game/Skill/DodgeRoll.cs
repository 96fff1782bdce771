/*
 * Built-in single-level skill that attaches a DodgeRollAction to the caster on each cast and
 * configures it with the only level. That level is defined in code: a 1.6 s cooldown, no mana cost
 * and a range of 11.
 */
using UnityEngine;

namespace Game.Skill
{
	public class DodgeRoll : Skill 
	{
		public DodgeRoll() : base(CreateDescription(), 1){}	   

		public override bool Apply(GameObject caster) 
		{
			DodgeRollAction dodgeAction = caster.AddComponent<DodgeRollAction>();
			dodgeAction.SetParams(Definition.levels[0]);
			
			return true;
		}
		
		public static new SkillDescription CreateDescription()
		{
			SkillDescription description = new SkillDescription();
			
			description.idString = "dodgeroll";
			// This id sits just below AutoAttack's int.MaxValue, so the two built-in skills never
			// share an id.
			description.id = int.MaxValue - 1;
			description.levels = new SkillLevel[1];
			description.levels[0] = new SkillLevel();
			description.levels[0].level = 1;
			description.levels[0].coolDown = 1.6f;

            description.levels[0].manaCost = 0;
            description.levels[0].maxRange = 11;
			
			return description;
		}
	}
}
