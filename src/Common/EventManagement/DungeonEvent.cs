using Common.Dungeon;

namespace Common.EventManagement
{
	/// <summary>
	/// Something happened in a dungeon: a floor was left, its boss was killed or its highscore
	/// changed.
	/// </summary>
	public class DungeonEvent : GameEventWithType<DungeonEventType>
	{
		private readonly DungeonInstance instance;

		public DungeonEvent(DungeonEventType eventType, DungeonInstance instance) : base(eventType)
		{
			this.instance = instance;
		}

		public DungeonInstance GetInstance()
		{
			return instance;
		}
	}
}
