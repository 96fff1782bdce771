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

		/// <summary>The score each star of a run needs, from the first star on.</summary>
		public int[] starScores = new int[0];

		/// <summary>Scale the enemies' blueprint damage and hitpoints at this difficulty.</summary>
		public float damageMultiplier = 1f;
		public float hitpointMultiplier = 1f;
	}
}
