namespace Common.EventManagement
{
	/// <summary>
	/// A chest of the dungeon changed (it was opened).
	/// </summary>
	public class DungeonChestEvent : GameEventWithType<ChestEventType>
	{
		public DungeonChestEvent(ChestEventType type) : base(type)
		{
		}
	}
}
