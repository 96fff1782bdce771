using System.Collections.Generic;
using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;

namespace Common.Settings
{
	/// <summary>
	/// The settings screen's switches that the client config decides, and what the player has
	/// seen, kept on the device for each player: the levels whose start room tour has played, and
	/// how often a dungeon's walk-in cutscene has.
	/// </summary>
	public static class SettingsUtil
	{
		private const string SeenLevelsKey = "seen_levels";

		private const string CutsceneCountKey = "dungeon_cutscenes_";

		/// <summary>
		/// The coupon button shows when the config's "RedeemCoupon" is "1".
		/// </summary>
		public static bool IsRedeemCouponAvailable()
		{
			return ClientConfig.GetValue("RedeemCoupon") == "1";
		}

		public static List<int> GetSeenLevels()
		{
			return PlayerPrefsUtil.LoadList<int>(SeenLevelsKey);
		}

		public static void SetSeenLevel(int level)
		{
			List<int> seen = GetSeenLevels();
			if (!seen.Contains(level))
			{
				seen.Add(level);
				PlayerPrefsUtil.SaveObject(SeenLevelsKey, seen);
			}
		}

		public static int getIAPCountFromDungeon(DungeonInstance dungeon)
		{
			return PlayerPrefsUtil.GetInt(CutsceneCountKey + dungeon.GetId());
		}

		public static void setIapCountInDungeon(DungeonInstance dungeon, int count)
		{
			PlayerPrefsUtil.SetInt(CutsceneCountKey + dungeon.GetId(), count);
		}
	}
}
