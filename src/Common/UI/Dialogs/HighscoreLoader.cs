using System.Collections.Generic;
using Common.Hero;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// Loads the highscores of a difficulty from the game server: the global and the friends'
	/// lists and their top heroes. Reset drops the answer still awaited.
	/// </summary>
	public class HighscoreLoader
	{
		public const string Command = "dungeon/highscores";

		private readonly List<HighscoreLoaderDelegate> callbacks = new List<HighscoreLoaderDelegate>();

		private int level;

		/// <summary>Counts the loads, so an answer to an earlier one is dropped.</summary>
		private int requests;

		public void AddCallback(HighscoreLoaderDelegate callback)
		{
			callbacks.Add(callback);
		}

		public void SetLevel(int level)
		{
			this.level = level;
		}

		public void Load()
		{
			int request = ++requests;
			GameServer.Send(Command, new JObject { { "difficulty", level } }, reply =>
			{
				if (request != requests)
				{
					return;
				}
				foreach (HighscoreLoaderDelegate callback in callbacks.ToArray())
				{
					callback(reply["global"].ToObject<List<HighscoreEntry>>(), reply["friends"].ToObject<List<HighscoreEntry>>(),
						reply["top_heroes"].ToObject<List<HeroData>>(), reply["friends_top_heroes"].ToObject<List<HeroData>>());
				}
			});
		}

		public void Reset()
		{
			requests++;
		}
	}
}
