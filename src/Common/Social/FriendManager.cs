using System.Collections.Generic;
using Common.EventManagement;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Social
{
	/// <summary>
	/// The player's friends, as the game server keeps them (their player ids), the requests the
	/// player sent, and the other players looked up by name. Its dispatcher tells the screens
	/// when the friends change (FriendEvent).
	/// </summary>
	public class FriendManager : ObjectWithDispatcher
	{
		public const string RespondCommand = "friend/respond";
		public const string AllCommand = "friend/all";
		public const string FindCommand = "friend/find";
		public const string RequestCommand = "friend/request";
		public const string RemoveCommand = "friend/remove";

		/// <summary>The key of a found player in the server's answer.</summary>
		public const string PLAYER_KEY = "player";

		private readonly HashSet<string> friendIds = new HashSet<string>();

		private readonly HashSet<string> sentRequests = new HashSet<string>();

		/// <summary>The players looked up, by their screen name.</summary>
		private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();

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

		public bool HaveISentRequest(string playerId)
		{
			return sentRequests.Contains(playerId);
		}

		public void RequestFriends()
		{
			GameServer.Send(AllCommand, null, SetFriends);
		}

		private void SetFriends(JObject answer)
		{
			JArray friends = answer.Value<JArray>("friends");
			if (friends == null)
			{
				return;
			}
			friendIds.Clear();
			foreach (JToken friend in friends)
			{
				friendIds.Add(friend.Value<string>());
			}
		}

		public Player FetchCachedPlayerData(string name)
		{
			Player player;
			players.TryGetValue(name, out player);
			return player;
		}

		public Player FetchCachedPlayerDataByGuid(string playerId)
		{
			foreach (Player player in players.Values)
			{
				if (player.GetPlayerGuid() == playerId)
				{
					return player;
				}
			}
			return null;
		}

		/// <summary>
		/// Looks the player up by name on the server; the answer names it under PLAYER_KEY, or
		/// nothing when no player has that name.
		/// </summary>
		public Request FetchPlayerData(string name, ServerCallback callback)
		{
			return GameServer.Send(FindCommand, new JObject { { "name", name } }, answer =>
			{
				JToken found = answer[PLAYER_KEY];
				if (found != null)
				{
					Player player = new Player(found.ToObject<PlayerData>());
					players[player.GetName()] = player;
				}
				callback(answer);
			});
		}

		/// <summary>
		/// Sends the player a friend request (it arrives in the player's mailbox); a full friend
		/// list refuses it.
		/// </summary>
		public void RequestFriend(string playerId)
		{
			GameServer.Send(RequestCommand, new JObject { { "friendId", playerId } }, answer =>
			{
				if (answer["error"] != null)
				{
					Dispatcher.Dispatch(new FriendEvent(FriendEventType.MaxFriendsReached));
					return;
				}
				sentRequests.Add(playerId);
				Dispatcher.Dispatch(new FriendEvent(FriendEventType.FriendRequestSent));
			});
		}

		public void RemoveFriend(string playerId)
		{
			GameServer.Send(RemoveCommand, new JObject { { "friendId", playerId } }, answer =>
			{
				SetFriends(answer);
				sentRequests.Remove(playerId);
				Dispatcher.Dispatch(new FriendEvent(FriendEventType.Remove));
			});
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
			Server.GameServer.Send(RespondCommand, payload, answer =>
			{
				SetFriends(answer);
				Dispatcher.Dispatch(new FriendEvent(FriendEventType.Add));
			});
		}
	}
}
