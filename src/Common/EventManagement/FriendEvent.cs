namespace Common.EventManagement
{
	/// <summary>
	/// The player's friends changed: one was added or removed, a request was sent, or the list is
	/// full.
	/// </summary>
	public class FriendEvent : GameEventWithType<FriendEventType>
	{
		public FriendEvent(FriendEventType eventType) : base(eventType)
		{
		}
	}
}
