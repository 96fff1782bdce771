namespace Common.Social
{
	/// <summary>
	/// Another player as the server sends it: the player's id and screen name.
	/// </summary>
	public class PlayerData
	{
		public string id;

		public string screenName;
	}
}
