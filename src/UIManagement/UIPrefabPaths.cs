/*
 * Maps UI prefab types to resource paths under a shared root folder.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace UIManagement
{
	public class UIPrefabPaths
	{
		public static int PrefabCount;

		/// <summary>
		/// This field is public and mutable, so changing it changes every path built afterward.
		/// </summary>
		public static String PrefabRootPath = "Prefabs/UI/";
		
		private static readonly Dictionary<UI_PREFAB_TYPE, String> _pathDict = new Dictionary<UI_PREFAB_TYPE, string>() {
			{UI_PREFAB_TYPE.BIG_ITEM_RADIO_BUTTON, "Items/BigItemRadioButton"},
			{UI_PREFAB_TYPE.ANIMATED_QUANTITY_METER, "Misc/AnimatedQuantityMeter"},
			{UI_PREFAB_TYPE.ANIMATED_QUANTITY_METER_DOUBLE, "Misc/AnimatedQuantityMeterDouble"},
			{UI_PREFAB_TYPE.DAMAGE_DISPLAY, "Misc/DamageDisplay"},
			{UI_PREFAB_TYPE.DAMAGE_DISPLAY_LABEL, "Misc/DamageDisplayLabel"},
			{UI_PREFAB_TYPE.ANIMATED_QUANTITY_METER_DUNGEON_KEYS, "Misc/AnimatedQuantityMeterDungeonKeys"},
			{UI_PREFAB_TYPE.ACHIEVEMENT_ANIMATION, "Misc/AchievementAnimation"}
		};
		
		/// <summary>
		/// Joins the root and the relative path, so DAMAGE_DISPLAY gives
		/// "Prefabs/UI/Misc/DamageDisplay". A type missing from the dictionary throws
		/// KeyNotFoundException.
		/// </summary>
		public static String GetPrefabPath(UI_PREFAB_TYPE type)
		{
			return PrefabRootPath + _pathDict[type];
		}
	}
}
