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
		/// The hero takes a start room's teleporter into a wing of the dungeon in play: the wing's
		/// scene (the dungeon's level name with the wing's number from 1, e.g. "crypt_wing1") loads
		/// behind the loading screen.
		/// </summary>
		public static void GotoWing(int wingIndex)
		{
			Common.Dungeon.DungeonInstance dungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;
			Common.UI.LoadingScreen.Show(dungeon.GetLevelName() + "_wing" + (wingIndex + 1), null, Common.UI.LoadingScreen.Mode.Full);
		}

		/// <summary>
		/// The way to the boss wing opens: the camera circles the hero once, then follows it again.
		/// </summary>
		public static void OpenDungeon360Animation()
		{
			Game.Core.CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			camera.StartRotate();
			Invoker.Invoke(camera.StopRotate, 360f / camera.fRotationSpeed);
		}

		/// <summary>
		/// The loca key of a difficulty's name, e.g. "difficulty_2".
		/// </summary>
		public static string GetDifficultyName(int difficulty)
		{
			return "difficulty_" + difficulty;
		}

		/// <summary>The name (the icon's sprite) of a difficulty; a key names itself.</summary>
		public static string GetDifficultyNameForId(int difficulty)
		{
			return GetDifficultyName(difficulty);
		}

		public static string GetDifficultyNameForId(string key)
		{
			return key;
		}

		/// <summary>The loca key of a difficulty's short name, e.g. "difficulty_short_1".</summary>
		public static string GetDifficultyShortNameKey(int difficulty)
		{
			return "difficulty_short_" + difficulty;
		}

		/// <summary>The loca key of a dungeon's name: its blueprint's idString.</summary>
		public static string GetTitleKey(int dungeonId)
		{
			return ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(dungeonId).idString;
		}

		/// <summary>The loca key of a dungeon's description, e.g. "crypt_desc".</summary>
		public static string GetInfoKey(int dungeonId)
		{
			return GetTitleKey(dungeonId) + LocaUtil.DescSuffix;
		}

		/// <summary>The most a wing of the dungeon rewards (its blueprint's wingRewards), as "+n".</summary>
		public static string GetMaxRewardQuantityString(int dungeonId, int wing)
		{
			int[] rewards = ((Common.Dungeon.DungeonBlueprint)ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(dungeonId)).wingRewards;
			return wing < rewards.Length ? TextUtil.FormatCount(rewards[wing]) : string.Empty;
		}
	}
}
