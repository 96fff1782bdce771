using Newtonsoft.Json.Linq;

namespace Common.Hero
{
	/// <summary>
	/// Tells the game server that the player took the drafted hero.
	/// </summary>
	public class DraftHero
	{
		public const string Command = "draftHero";

		private readonly HeroDelivered onHeroDelivered;

		public DraftHero(HeroDelivered onHeroDelivered)
		{
			this.onHeroDelivered = onHeroDelivered;
		}

		public void Request(JObject payload)
		{
			Server.GameServer.Send(Command, payload, response => onHeroDelivered(false), Server.RequestType.Normal, response => onHeroDelivered(true));
		}
	}
}
