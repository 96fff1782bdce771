using Newtonsoft.Json.Linq;

namespace Server.DServer
{
	/// <summary>
	/// The player's quests by their type's name ("story", "daily"), served by "get". The game's
	/// data gives a new player none.
	/// </summary>
	public class QuestHandler : DataStorageHandler
	{
		public QuestHandler()
		{
			storageKey = "quest";
		}

		protected override JObject NewData()
		{
			return new JObject { { "story", new JArray() }, { "daily", new JArray() } };
		}
	}
}
