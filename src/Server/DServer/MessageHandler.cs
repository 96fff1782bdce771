using System.Linq;
using Common.Item;
using Common.Util;
using Helpers;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The player's mailbox ("messages", each as the game reads a message). The game's data gives
	/// a new player none. A message is marked read, picked up or deleted by its id.
	/// </summary>
	public class MessageHandler : DataStorageHandler
	{
		public MessageHandler()
		{
			storageKey = "message";
		}

		protected override JObject NewData()
		{
			return new JObject { { RequestHelper.Message.Param.MESSAGE_LIST, new JArray() } };
		}

		public override bool Handle(string method, Request req)
		{
			JArray messages = (JArray)Data[RequestHelper.Message.Param.MESSAGE_LIST];
			switch (method)
			{
				case "getMessageList":
					// The day's dailies are given, and announced, before the mailbox is listed.
					Handler<QuestHandler>().GiveDailies();
					req.HandleResponse(new JObject { { RequestHelper.Message.Param.MESSAGE_LIST, messages.DeepClone() } });
					return true;
				case "processMessage":
					// Each message named is marked read; the ids of no message are the errors.
					JArray errors = new JArray();
					foreach (JToken id in req.RawPayload.Value<JArray>(RequestHelper.Message.Param.MESSAGE_IDS))
					{
						JObject message = Find(messages, id.Value<int>());
						if (message == null)
						{
							errors.Add(id);
						}
						else
						{
							message["is_read"] = true;
						}
					}
					req.HandleResponse(errors.Count > 0 ? new JObject { { RequestHelper.Message.ERROR, errors } } : new JObject());
					return true;
				case "read":
				case "pickup":
				case "delete":
					int messageId = req.RawPayload.Value<int>(StringTable.GetString2(20275));
					JObject found = Find(messages, messageId);
					if (found == null)
					{
						req.TryHandleError(Error("no message " + messageId));
					}
					else if (method == "read")
					{
						found["is_read"] = true;
						req.HandleResponse(new JObject());
					}
					else
					{
						// A picked up or deleted message leaves the mailbox; a pickup first pays
						// the message's hero XP, currencies, items and cubelets to the player.
						if (method == "pickup")
						{
							Grant(found);
						}
						found.Remove();
						req.HandleResponse(new JObject());
					}
					return true;
				default:
					return base.Handle(method, req);
			}
		}

		/// <summary>
		/// Puts a new message into a player's mailbox: the current player's (null), or another's
		/// as it is stored; the message.
		/// </summary>
		public JObject Deliver(string playerId, int type, JArray attachments, string sender)
		{
			playerId = playerId ?? player;
			JObject mailbox = DataOf(playerId);
			JArray messages = (JArray)mailbox[RequestHelper.Message.Param.MESSAGE_LIST];
			// An id is never given again: the game ignores a message under the id of one it deleted.
			int id = System.Math.Max(mailbox.Value<int>("last_id"), messages.OfType<JObject>().Select(message => message.Value<int>("id")).DefaultIfEmpty(0).Max()) + 1;
			mailbox["last_id"] = id;
			JObject message = new JObject
			{
				{ "id", id }, { "type", type }, { "sender", sender }, { "is_read", false },
				{ "timestamp", (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
				{ "attachments", attachments }, { "meta_data", new JObject { { "data", new JObject { { CommonStrings.RENAME_ME, sender } } } } }
			};
			messages.Add(message);
			if (playerId != player)
			{
				WritePreference(playerId, mailbox.ToString(Newtonsoft.Json.Formatting.None));
			}
			return message;
		}

		private static void Grant(JObject message)
		{
			foreach (JObject attachment in message.Value<JArray>("attachments") ?? new JArray())
			{
				switch (MessageUtil.ParseIntField(attachment))
				{
					case 0:
						Common.Hero.HeroData hero = Handler<HeroHandler>().GetOwnedHero(attachment.Value<int>("hero_id"));
						if (hero != null)
						{
							hero.GainXP(attachment.Value<int>("xp"));
						}
						break;
					case 1:
						Handler<InventoryHandler>().Add((CURRENCY_IDs)attachment.Value<int>("id"), attachment.Value<int>("amount"));
						break;
					case 2:
						Handler<ItemHandler>().Add(attachment.Value<int>("id"), attachment.Value<int>("amount"));
						break;
					case 6:
						// The item table names the item of each cubelet type and tier.
						int cubelet = InventoryManager.GetCubeletItemId((CUBELET_IDs)attachment.Value<int>("id"), attachment.Value<int>("tier"));
						if (cubelet >= 0)
						{
							Handler<ItemHandler>().Add(cubelet, attachment.Value<int>("amount"));
						}
						break;
				}
			}
		}

		private static JObject Find(JArray messages, int id)
		{
			return messages.OfType<JObject>().FirstOrDefault(message => message.Value<int>("id") == id);
		}
	}
}
