using Newtonsoft.Json.Linq;

namespace Common.Hero
{
	/// <summary>
	/// Told when a hero request is answered; wasError is set for a failed request.
	/// </summary>
	public delegate void HeroDelivered(bool wasError);

	/// <summary>
	/// Asks the game server for a new hero to draft (the recruit offered in the keep). The
	/// answer is kept for the drafting to read.
	/// </summary>
	public class RerollHero
	{
		public const string Command = "rerollHero";

		private readonly HeroDelivered onHeroDelivered;

		private JObject reply;

		public RerollHero(HeroDelivered onHeroDelivered)
		{
			this.onHeroDelivered = onHeroDelivered;
		}

		public void Request(JObject payload)
		{
			Server.GameServer.Send(Command, payload, OnReply, Server.RequestType.Normal, OnError);
		}

		/// <summary>
		/// The last answer; null before the first one.
		/// </summary>
		public JObject GetReply()
		{
			return reply;
		}

		private void OnReply(JObject response)
		{
			reply = response;
			onHeroDelivered(false);
		}

		private void OnError(JObject response)
		{
			reply = response;
			onHeroDelivered(true);
		}
	}
}
