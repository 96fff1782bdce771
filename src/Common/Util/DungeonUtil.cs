using Common.ObjectManager;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Dungeon helpers.
	/// </summary>
	public static class DungeonUtil
	{
		/// <summary>
		/// A dungeon's level is loaded: any level but the first scene, the village and the world
		/// map.
		/// </summary>
		public static bool IsDungeonLevel()
		{
			string level = Application.loadedLevelName;
			return !string.IsNullOrEmpty(level) && level != ObjectManagerHub.VillageScene && level != ObjectManagerHub.WorldMapScene;
		}

		/// <summary>
		/// Play belongs to the campaign (the village, the world map and its dungeons): no arena
		/// fight is running.
		/// </summary>
		public static bool IsPlayInDungeonCampaign()
		{
			return !ObjectManagerHub.Instance.currentActivity.HasArena();
		}

		/// <summary>
		/// The loca key of a difficulty's name, e.g. "difficulty_2".
		/// </summary>
		public static string GetDifficultyName(int difficulty)
		{
			return "difficulty_" + difficulty;
		}
	}
}
