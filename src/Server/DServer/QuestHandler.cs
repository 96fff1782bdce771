using System.Linq;
using Common.ObjectManager;
using Common.Quest;
using Common.Util;
using Newtonsoft.Json.Linq;
using Village.Buildings;

namespace Server.DServer
{
	/// <summary>
	/// The player's quests by their type's name ("story", "daily"), served by "get"; a new
	/// player's come from the game's quest table, the dailies anew each day, each announced by a
	/// NewQuest message. The objectives the server can judge count here too: a gain
	/// of skulls (GAIN_CURRENCY) and a building's level (UPGRADE_BUILDING); a quest that reaches
	/// its target sends its bundle as a reward message (StoryQuestReward, DailyQuestReward). The
	/// achievements count the same objectives.
	/// </summary>
	public class QuestHandler : DataStorageHandler
	{
		public QuestHandler()
		{
			storageKey = "quest";
		}

		public const string QuestTable = "Data/Quests/quests";

		/// <summary>
		/// A new player's quests: the story quests of the quest table; the dailies come with the
		/// first day (GiveDailies).
		/// </summary>
		protected override JObject NewData()
		{
			return new JObject { { "story", Announce(JObject.Parse(UnityEngine.Resources.Load<UnityEngine.TextAsset>(QuestTable).text)["story"]) } };
		}

		public override bool Handle(string method, Request req)
		{
			GiveDailies();
			return base.Handle(method, req);
		}

		/// <summary>
		/// Once the server's calendar date is past the one the dailies were given on (a new day,
		/// as the game's QuestList.DailiesReset counts it), the day's dailies are given anew: as
		/// many of the table's daily quests as the daily quest settings give a day, leaving out
		/// those the player can't finish: a building's level that the player already holds.
		/// </summary>
		public void GiveDailies()
		{
			System.DateTime today = System.DateTimeOffset.FromUnixTimeSeconds(Handler<DungeonHandler>().Now()).LocalDateTime.Date;
			if (today > Data.Value<System.DateTime>("dailies_given"))
			{
				int dailies = ObjectManagerHub.Instance.Static.DailyQuestSettingsInfo.LoadSettings().numDailyQuests;
				Data["daily"] = Announce(new JArray(JObject.Parse(UnityEngine.Resources.Load<UnityEngine.TextAsset>(QuestTable).text)["daily"].Where(CanFinish).Take(dailies)));
				Data["dailies_given"] = today;
			}
		}

		/// <summary>A quest to reach a building's level can't be finished once the building has it.</summary>
		private bool CanFinish(JToken quest)
		{
			JObject objective = quest.Value<JObject>("objective");
			return objective.Value<int>("type") != (int)QuestObjectiveType.UPGRADE_BUILDING ||
				Handler<BuildingHandler>().Level((int)System.Enum.Parse<BUILDING_IDs>(objective.Value<string>("tag"))) < objective.Value<int>("targetValue");
		}

		/// <summary>Each quest given is announced to the player by a NewQuest message.</summary>
		private static JToken Announce(JToken quests)
		{
			foreach (JToken quest in quests)
			{
				JObject message = Handler<MessageHandler>().Deliver(null, (int)MessageUtil.MessageType.NewQuest, new JArray(), quest.Value<string>("idString"));
				message["meta_data"]["data"]["quest_instance_id"] = quest["id"];
			}
			return quests;
		}

		/// <summary>
		/// The objectives of the type and tag count the amount (or, with set, take it as their
		/// value); the day's dailies are given first, so that the day's progress counts for them.
		/// </summary>
		public void Progress(QuestObjectiveType type, string tag, int amount, bool set = false)
		{
			GiveDailies();
			Handler<AchievementHandler>().Progress(type, tag, amount, set);
			foreach (string list in new[] { "story", "daily" })
			{
				foreach (JObject quest in (Data[list] as JArray ?? new JArray()).OfType<JObject>())
				{
					if (Advance(quest.Value<JObject>("objective"), type, tag, amount, set))
					{
						JArray attachments = new JArray();
						foreach (JToken currency in quest.SelectToken("bundle_content.currencies") ?? new JArray())
						{
							attachments.Add(new JObject { { "messageType", 1 }, { "id", currency["id"] }, { "amount", currency["amount"] } });
						}
						MessageUtil.MessageType reward = list == "story" ? MessageUtil.MessageType.StoryQuestReward : MessageUtil.MessageType.DailyQuestReward;
						Handler<MessageHandler>().Deliver(null, (int)reward, attachments, quest.Value<string>("idString"));
					}
				}
			}
		}

		/// <summary>
		/// An open objective of the type and tag counts the amount (or, with set, takes it as its
		/// value); true when it reaches its target so.
		/// </summary>
		public static bool Advance(JObject objective, QuestObjectiveType type, string tag, int amount, bool set)
		{
			int current = objective.Value<int>("currentValue");
			if (objective.Value<int>("type") != (int)type || objective.Value<string>("tag") != tag || current >= objective.Value<int>("targetValue"))
			{
				return false;
			}
			objective["currentValue"] = set ? amount : current + amount;
			return objective.Value<int>("currentValue") >= objective.Value<int>("targetValue");
		}
	}
}
