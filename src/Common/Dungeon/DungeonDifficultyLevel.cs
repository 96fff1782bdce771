using System;

namespace Common.Dungeon
{
	/// <summary>
	/// A difficulty a dungeon can be played at, and the score that unlocks it.
	/// </summary>
	[Serializable]
	public class DungeonDifficultyLevel
	{
		public int id;
		public int unlockScore;
	}
}
