using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// Receives a request's answer.
	/// </summary>
	public delegate void ServerCallback(JObject message);
}
