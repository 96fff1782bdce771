using Newtonsoft.Json.Linq;

namespace Common.Social
{
	/// <summary>
	/// The player's friends, as the game server keeps them.
	/// </summary>
	public class FriendManager
	{
		public const string RespondCommand = "friend/respond";

		/// <summary>
		/// Accepts the friend request of requesterName: the server makes the two players friends
		/// under ownFriendId, the player's id in the request.
		/// </summary>
		public void SendFriendResponse(string ownFriendId, string requesterName)
		{
			JObject payload = new JObject();
			payload["friendId"] = ownFriendId;
			payload["name"] = requesterName;
			Server.GameServer.Send(RespondCommand, payload);
		}
	}
}
