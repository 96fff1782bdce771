/*
 * Loads the daily quest settings blueprint. DailyQuestSettings takes the quest count and bundle
 * content from JSON fields, and DailyQuestSettingsInfo turns a blueprint JObject into that type.
 * LoadSettings fetches an entry through the base loader and casts it.
 */
namespace Common.ObjectManager 
{
	using Blueprint.Factory;
	using Common.EventManagement;
	using Common.Util;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using UnityEngine;

	[System.Serializable]
	public class DailyQuestSettings : BlueprintBase
	{
		[JsonProperty("num_daily_quests")]
		public int numDailyQuests;
		[JsonProperty("bundle_content")]
		public BundleContents.BundleContent bundleContent;

		public DailyQuestSettings()
		{
		}
	}

	public class DailyQuestSettingsInfo : BlueprintLoader
	{
		public DailyQuestSettingsInfo()
		{
		}

		protected override BlueprintBase ParseBlueprint(JObject j)
		{
			// The shared JSONUtil.Settings are used, so the JsonProperty names above map the
			// fields.
			return j.ToObject<DailyQuestSettings>(JSONUtil.Settings);
		}

		public override string GetBlueprintKey()
		{
			return Helpers.StringTable.GetString2(21083);
		}

		public DailyQuestSettings LoadSettings()
		{
			return (DailyQuestSettings)GetBlueprint(1);
		}
	}
}
