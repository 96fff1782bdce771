namespace Common.Util
{
	/// <summary>
	/// The game server's commands and their parameter names, per area.
	/// </summary>
	public static class RequestHelper
	{
		/// <summary>
		/// The mailbox: fetching the message list and processing (acknowledging) messages.
		/// </summary>
		public static class Message
		{
			public const string GET_MESSAGE_LIST = "message/getMessageList";
			public const string PROCESS_MESSAGE = "message/processMessage";

			/// <summary>The key of the errors a reply carries.</summary>
			public const string ERROR = "error";

			public static class Param
			{
				public const string MESSAGE_LIST = "messages";
				public const string MESSAGE_IDS = "messageIds";
			}
		}
	}
}
