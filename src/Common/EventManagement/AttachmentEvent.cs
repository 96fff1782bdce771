using Common.Messaging;
using Common.Util;

namespace Common.EventManagement
{
	/// <summary>
	/// An attachment of a message of messageType was granted.
	/// </summary>
	public class AttachmentEvent : GameEventWithType<AttachmentEventType>
	{
		public readonly IAttachment attachment;
		public readonly MessageUtil.MessageType messageType;

		public AttachmentEvent(AttachmentEventType eventType, IAttachment attachment, MessageUtil.MessageType messageType) : base(eventType)
		{
			this.attachment = attachment;
			this.messageType = messageType;
		}
	}
}
