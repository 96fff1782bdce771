namespace Common.Social
{
	/// <summary>
	/// Another player (a friend, a search result, a chat sender), made from the server's
	/// PlayerData.
	/// </summary>
	public class Player
	{
		private readonly PlayerData data;

		public Player(PlayerData data)
		{
			this.data = data;
		}

		public string GetPlayerGuid()
		{
			return data.id;
		}

		public string GetName()
		{
			return data.screenName;
		}

		public PlayerData ToPlayerData()
		{
			return data;
		}
	}
}
