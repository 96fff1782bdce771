namespace Common.EventManagement
{
	/// <summary>
	/// The player's dungeon keys changed: the new count and maximum.
	/// </summary>
	public class DungeonKeysEvent : GameEvent
	{
		public readonly int amount;
		public readonly int max;

		public DungeonKeysEvent(int amount, int max)
		{
			this.amount = amount;
			this.max = max;
		}
	}
}
