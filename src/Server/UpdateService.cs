using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// Collects the updates that the game server's answers announce.
	/// </summary>
	public class UpdateService
	{
		private readonly List<JToken> pending = new List<JToken>();

		public IList<JToken> Pending
		{
			get { return pending; }
		}

		/// <summary>
		/// An answer without updates passes null.
		/// </summary>
		public void Fetch(JArray updates)
		{
			if (updates != null)
			{
				pending.AddRange(updates);
			}
		}
	}
}
