using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// Writes one part of a CompositeRequest's payload and returns the handler for the answer, or
	/// null when that part needs none.
	/// </summary>
	public delegate ServerCallback CompositeRequestDelegate(JObject payload);
}
