using System.Collections.Generic;
using Common.Util;

namespace Server
{
	/// <summary>
	/// The log of the requests sent to the remote game server, and of those cancelled.
	/// </summary>
	public class RequestLog
	{
		private readonly List<string> entries = new List<string>();

		public IList<string> Entries
		{
			get { return entries; }
		}

		public void LogRequest(Request request, string userId)
		{
			Add("sent " + request.Command + " for " + userId);
		}

		public void MarkRequestCancelled(Request request)
		{
			Add("cancelled " + request.Command);
		}

		private void Add(string entry)
		{
			entries.Add(entry);
			Logger.Log("[RequestLog] " + entry, LoggerCategory.COMMUNICATION);
		}
	}
}
