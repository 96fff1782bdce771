using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Dungeon
{
	/// <summary>
	/// Loads a dungeon's highscores at one difficulty from the game server, the global and the
	/// friends' list, from one rank to another. A cancelled request hands nothing on.
	/// </summary>
	public class DungeonHighscoreLoader
	{
		private readonly int dungeonId;
		private readonly int difficulty;
		private bool cancelled;

		public DungeonHighscoreLoader(int dungeonId, int difficulty)
		{
			this.dungeonId = dungeonId;
			this.difficulty = difficulty;
		}

		public void Load(HighscoreLoaderDelegate onLoaded, int from, int to)
		{
			JObject payload = new JObject { { "dungeon_id", dungeonId }, { "difficulty", difficulty }, { "from", from }, { "to", to } };
			GameServer.Send(Common.UI.Dialogs.HighscoreLoader.Command, payload, reply =>
			{
				if (!cancelled)
				{
					onLoaded(reply["global"].ToObject<List<HighscoreEntry>>(), reply["friends"].ToObject<List<HighscoreEntry>>());
				}
			});
		}

		public void CancelRequest()
		{
			cancelled = true;
		}
	}
}
