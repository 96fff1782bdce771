using System;

namespace Game.Skill
{
	/// <summary>
	/// The player's state of one skill as the server keeps it: its level, 0 while not learnt.
	/// </summary>
	[Serializable]
	public class SkillData
	{
		public int level;
	}
}
