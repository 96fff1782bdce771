using Common.Messaging;

namespace Common.EventManagement
{
	/// <summary>
	/// A message of the mailbox came, changed, was processed, read or deleted.
	/// </summary>
	public class MessageEvent : GameEventWithType<MessageEventType>
	{
		public readonly Message message;

		public MessageEvent(MessageEventType eventType, Message message) : base(eventType)
		{
			this.message = message;
		}
	}
}
