using System;
using System.Collections.Generic;

namespace Game.Skill
{
	/// <summary>
	/// The values of one level of a skill (or of an NPC skill or buff): what it costs, how far it
	/// reaches, what it deals and how long it lasts. additionalParams holds the values only some
	/// effects read, by name.
	/// </summary>
	[Serializable]
	public class SkillLevel
	{
		public int level;
		public float manaCost;
		public float coolDown;
		public float maxRange;
		public float impactRange;
		public float baseDamage;
		public float damageRatio;
		public float baseDuration;
		public float activationChance;
		/// <summary>
		/// The books (the skill's unlock item) that open the level.
		/// </summary>
		public int unlockCost;
		public Dictionary<string, object> additionalParams = new Dictionary<string, object>();
	}
}
