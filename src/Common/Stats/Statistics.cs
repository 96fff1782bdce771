using System.Collections.Generic;

namespace Common.Stats
{
	/// <summary>The names of the player's statistics and the kind of each (a counter by default).</summary>
	public static class Statistics
	{
		/// <summary>The most skulls gathered in one go.</summary>
		public const string HIGHEST_SKULLCOUNT = "highest_skullcount";

		private static readonly Dictionary<string, StatType> types = new Dictionary<string, StatType>
		{
			{ HIGHEST_SKULLCOUNT, StatType.Maximum }
		};

		public static StatType GetStatType(string key)
		{
			StatType type;
			return types.TryGetValue(key, out type) ? type : StatType.Counter;
		}
	}
}
