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
	}
}
