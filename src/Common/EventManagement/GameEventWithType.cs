namespace Common.EventManagement
{
	/// <summary>
	/// An event that carries a value of its event-type enum, fixed at construction.
	/// </summary>
	public class GameEventWithType<T> : GameEvent
	{
		private readonly T eventType;

		public GameEventWithType(T eventType)
		{
			this.eventType = eventType;
		}

		public T EventType
		{
			get { return eventType; }
		}
	}
}
