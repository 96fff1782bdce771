namespace Common.EventManagement
{
	/// <summary>
	/// A timed chest's state changed: its time ran out, it was updated or opened.
	/// </summary>
	public class TimedChestEvent : GameEvent
	{
		public readonly TimedChestEventType type;

		public TimedChestEvent(TimedChestEventType type)
		{
			this.type = type;
		}
	}
}
