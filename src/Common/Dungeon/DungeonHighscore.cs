namespace Common.Dungeon
{
	/// <summary>
	/// A best run of a dungeon: its score and star rating.
	/// </summary>
	public class DungeonHighscore
	{
		public int score;
		public int stars;

		public DungeonHighscore(int score, int stars)
		{
			this.score = score;
			this.stars = stars;
		}

		public int GetScore()
		{
			return score;
		}
	}
}
