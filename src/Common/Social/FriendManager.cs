using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Common.Social
{
	/// <summary>
	/// The player's friends, as the game server keeps them.
	/// </summary>
	public class FriendManager
	{
		public const string RespondCommand = "friend/respond";

		/// <summary>The ids of the players made friends in this session.</summary>
		private readonly HashSet<string> friendIds = new HashSet<string>();

		public void Add(string playerId)
		{
			friendIds.Add(playerId);
		}

		public bool IsFriend(string playerId)
		{
			return friendIds.Contains(playerId);
		}

		public int CurrentFriendCount()
		{
			return friendIds.Count;
		}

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
