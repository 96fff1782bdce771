namespace Common.ObjectManager
{
	/// <summary>
	/// The logged-in player: the id the game server knows the player by, and the username the
	/// player chose (null until one is set).
	/// </summary>
	public class PlayerInfo
	{
		private readonly string id;

		private string username;

		/// <summary>
		/// The player's Facebook tracking id: none while no Facebook account is linked to the game.
		/// </summary>
		public string FBTrackingID { get; private set; }

		public PlayerInfo(string id)
		{
			this.id = id;
		}

		public string GetId()
		{
			return id;
		}

		public string GetUsername()
		{
			return username;
		}

		public void SetName(string name)
		{
			username = name;
		}
	}
}
