namespace Common.Dungeon
{
	/// <summary>
	/// The enemies of a dungeon for one difficulty.
	/// </summary>
	public class DungeonEnemiesPerDifficulty
	{
	}
}
