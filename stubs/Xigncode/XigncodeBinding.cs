// Stand-in for the Xigncode anti-cheat SDK's Unity binding: it keeps the anti-cheat server that
// the game server names; there is no native anti-cheat here.
namespace Android
{
	public static class XigncodeBinding
	{
		public static string GameServer { get; private set; }

		public static void SetGameServer(string server)
		{
			GameServer = server;
		}
	}
}
