using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// An arena chest was earned; earnedAmount is the wave it was earned on (from 0).
	/// </summary>
	public class ArenaChestEvent : GameEventWithType<ArenaChestEventType>
	{
		public readonly Chest chest;
		public readonly int earnedAmount;

		public ArenaChestEvent(ArenaChestEventType type, Chest chest, int earnedAmount) : base(type)
		{
			this.chest = chest;
			this.earnedAmount = earnedAmount;
		}
	}
}
