using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Server.DServer
{
	public class PlayerHandler : DataStorageHandler
	{
		private static Dictionary<string, int> enumDic = null;

		/// <summary>The coupon codes the server honours, each with its currencies.</summary>
		public const string CouponTable = "Data/Coupons/coupons";

		public PlayerHandler() { storageKey = "player"; }

		public override void Load(string _XMLData)
		{
			base.Load(_XMLData);
		}

		/// <summary>
		/// The player's record: the nickname, the client variables by their number, the coupons
		/// the player may redeem (the coupon table's, each a list of currencies) and the friends.
		/// </summary>
		protected override JObject NewData()
		{
			return new JObject
			{
				{ "nickname", string.Empty },
				{ "variables", new JObject() },
				{ "coupons", JObject.Parse(Resources.Load<TextAsset>(CouponTable).text) },
				{ "friends", new JArray() }
			};
		}

		public override bool Handle(string key, Request request)
		{
			if (key == null)
			{
				return false;
			}
			if (enumDic == null)
			{
				enumDic = new Dictionary<string, int>(2)
				{
					{"get_nickname",0},
					{"set_nickname",1},
					{"get_variables",2},
					{"set_variable",3},
					{"setBirthdate",4},
					{"redeemCoupon",5},
					{"respond_friend",6},
					{"friends",7},
					{"find_player",8},
					{"request_friend",9},
					{"remove_friend",10},
				};
			}
			int enumValue;
			JObject param = request.RawPayload;
			if (enumDic.TryGetValue(key, out enumValue))
			{
				switch (enumValue)
				{
					case 0:
						JObject response = new JObject();
						response.Add("nickname", Data["nickname"]);
						request.HandleResponse(response);
						break;

					case 1:
						// The name the game sends ("userName"); it must not be another player's.
						return SetNickname(param.Value<string>("userName") ?? param.Value<string>("nickname"), request);

					case 3:
						if (param["name"] == null)
						{
							return false;
						}
						Data["variables"][param.Value<int>("name").ToString()] = param.Value<string>("value");
						goto case 2;

					case 2:
						JArray variables = new JArray();
						foreach (JProperty variable in ((JObject)Data["variables"]).Properties())
						{
							variables.Add(new JObject { { "name", int.Parse(variable.Name) }, { "value", variable.Value } });
						}
						request.HandleResponse(new JObject { { "variables", variables } });
						break;

					case 4:
						Data["birthday"] = param.Value<string>("birthday");
						request.HandleResponse(new JObject { { "birthday", Data["birthday"] } });
						break;

					case 5:
						RedeemCoupon(param.Value<string>("coupon"), request);
						break;

					case 6:
						// The requester (friendId) and the player become each other's friends,
						// and the requester's mailbox tells of it.
						string friend = param.Value<string>("friendId");
						if (string.IsNullOrEmpty(friend))
						{
							return false;
						}
						AddFriend(Data, friend);
						JObject requester = DataOf(friend);
						AddFriend(requester, player);
						WritePreference(friend, requester.ToString(Newtonsoft.Json.Formatting.None));
						Handler<MessageHandler>().Deliver(friend, (int)Common.Util.MessageUtil.MessageType.FriendRequestAccepted, new JArray(), Data.Value<string>("nickname"));
						goto case 7;

					case 7:
						request.HandleResponse(new JObject { { "friends", Data["friends"].DeepClone() } });
						break;

					case 8:
						// The player of that nickname, if any.
						string name = param.Value<string>("name") ?? string.Empty;
						string owner = ReadPreference("name:" + name.ToLower());
						request.HandleResponse(string.IsNullOrEmpty(owner) ? new JObject() : new JObject { { Common.Social.FriendManager.PLAYER_KEY, new JObject { { "id", owner }, { "screenName", DataOf(owner).Value<string>("nickname") } } } });
						break;

					case 9:
						// A friend request reaches the other player's mailbox; a full friend list
						// sends none.
						string other = param.Value<string>("friendId");
						if (string.IsNullOrEmpty(other) || other == player || ((JArray)Data["friends"]).Count >= MaxFriends)
						{
							request.HandleResponse(Error("cannot send a friend request to " + other));
							break;
						}
						string nickname = Data.Value<string>("nickname");
						Handler<MessageHandler>().Deliver(other, (int)Common.Util.MessageUtil.MessageType.FriendRequest,
							new JArray { new JObject { { "messageType", 4 }, { Common.Util.CommonStrings.FRIEND_ID, player }, { Common.Util.CommonStrings.RENAME_ME, nickname } } }, nickname);
						request.HandleResponse(new JObject());
						break;

					case 10:
						JToken removed = ((JArray)Data["friends"]).FirstOrDefault(f => f.Value<string>() == param.Value<string>("friendId"));
						if (removed != null)
						{
							removed.Remove();
						}
						goto case 7;

					default:
						return false;
				}
			}
			else
			{
				return base.Handle(key, request);
			}

			return true;
		}

		/// <summary>
		/// The nickname another player of this server chose; the player's id while it has none.
		/// </summary>
		public string NicknameOf(string other)
		{
			string nickname = DataOf(other).Value<string>("nickname");
			return string.IsNullOrEmpty(nickname) ? other : nickname;
		}

		/// <summary>The player's friends.</summary>
		public IEnumerable<string> Friends()
		{
			return Data["friends"].Values<string>();
		}

		/// <summary>The most friends a player may have.</summary>
		public const int MaxFriends = 50;

		private static void AddFriend(JObject record, string friend)
		{
			JArray friends = (JArray)record["friends"];
			if (!friends.Any(f => f.Value<string>() == friend))
			{
				friends.Add(friend);
			}
		}

		private bool SetNickname(string name, Request request)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			string owner = ReadPreference("name:" + name.ToLower());
			if (!string.IsNullOrEmpty(owner) && owner != player)
			{
				request.HandleResponse(new JObject { { "message", "Username already exists" } });
				return true;
			}
			string old = Data.Value<string>("nickname");
			if (!string.IsNullOrEmpty(old))
			{
				WritePreference("name:" + old.ToLower(), string.Empty);
			}
			WritePreference("name:" + name.ToLower(), player);
			Data["nickname"] = name;
			request.HandleResponse(new JObject { { "nickname", name } });
			return true;
		}

		/// <summary>
		/// A coupon of the player's record pays its currencies into the wallet once; any other
		/// code is an error.
		/// </summary>
		private void RedeemCoupon(string code, Request request)
		{
			JArray currencies = code == null ? null : Data["coupons"][code] as JArray;
			if (currencies == null)
			{
				request.HandleResponse(Error("Unknown coupon: " + code));
				return;
			}
			((JObject)Data["coupons"]).Remove(code);
			Handler<InventoryHandler>().Add(currencies);
			request.HandleResponse(new JObject { { "currencies", currencies } });
		}
	}
}
