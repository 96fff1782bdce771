using Newtonsoft.Json.Linq;
using Server;

namespace Common.Stats
{
	/// <summary>
	/// The player's statistics as the game server keeps them ("stat"): a stat counts up, or keeps
	/// the highest or lowest value it was given (Statistics names each stat's kind).
	/// </summary>
	public class StatManager
	{
		private JObject stats = new JObject();

		public const string GetCommand = "stat/get";
		public const string SetCommand = "stat/set";

		/// <summary>Asks the game server for the player's statistics.</summary>
		public void UpdateStats()
		{
			GameServer.Send(GetCommand, null, answer => stats = answer ?? new JObject());
		}

		/// <summary>
		/// Gives the stat a value: to the stored ones, as the server holds them, as the stat's kind
		/// says; the server keeps the result.
		/// </summary>
		public void UpdateStat(string key, int value)
		{
			GameServer.Send(GetCommand, null, answer =>
			{
				stats = answer ?? new JObject();
				int? old = stats.Value<int?>(key);
				switch (Statistics.GetStatType(key))
				{
					case StatType.Maximum:
						value = old.HasValue ? System.Math.Max(old.Value, value) : value;
						break;
					case StatType.Minimum:
						value = old.HasValue ? System.Math.Min(old.Value, value) : value;
						break;
					default:
						value += old ?? 0;
						break;
				}
				stats[key] = value;
				GameServer.Send(SetCommand, stats);
			});
		}
	}
}
