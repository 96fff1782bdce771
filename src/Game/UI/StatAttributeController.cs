namespace Game.UI
{
	/// <summary>
	/// Shows one attribute of the dungeon stats.
	/// </summary>
	public class StatAttributeController
	{
		public enum DUNGEON_STATS_ATTRIBUTE
		{
		}
	}
}
