namespace Common.EventManagement
{
	/// <summary>
	/// An inventory's slots changed: count slots were added.
	/// </summary>
	public class SlotEvent : GameEvent
	{
		public readonly SlotEventType type;

		public readonly int count;

		public SlotEvent(SlotEventType type, int count)
		{
			this.type = type;
			this.count = count;
		}
	}
}
