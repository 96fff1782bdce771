/*
 * Loads per-device UI scale corrections from a JSON text file instead of the generic blueprint
 * parsing. The file is read through the static data reader. Each element of the
 * ScaleCorrectionConfig array becomes one DeviceUIScaleCorrection.
 */
using System;
using Common.Util;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Common.UI;

namespace UIManagement
{
	[Serializable]
	public class DeviceUIScaleCorrection
	{
		/// <summary>
		/// The JSON field names must match these field names to bind.
		/// </summary>
		public string partialModelString;
		public float scale;
	}

	public class DeviceUIScaleCorrections : Blueprint.Factory.BlueprintLoader
	{
		public DeviceUIScaleCorrection[] Corrections { get; private set; }

		public string GetCorrectionsSource()
		{
			return "data/deviceConfig.json";
		}

		public override string GetBlueprintKey()
		{
			return GetCorrectionsSource();
		}

		protected override Blueprint.Factory.BlueprintBase ParseBlueprint(JObject json)
		{
			// The generic parse path produces no blueprint; LoadBlueprint bypasses it.
			return null;
		}

		/// <summary>The corrections are one object, not a table of rows.</summary>
		public override void LoadBlueprint()
		{
			LoadCorrections();
		}

		public void LoadCorrections()
		{
			string jsonStr = ObjectManagerHub.Instance.Static.ReadText(GetCorrectionsSource());
			Logger.Log("JSON STRING: " + jsonStr, LoggerCategory.DEBUG_SELBEDOR);

			JObject rootObject = JObject.Parse(jsonStr);
			// A missing ScaleCorrectionConfig token throws instead of yielding null, and the cast
			// throws if the token is not an array.
			JArray itr = (JArray)rootObject.SelectToken("ScaleCorrectionConfig", errorWhenNoMatch: true);
			// Each load replaces the whole array. An empty JSON array gives zero corrections.
			Corrections = new DeviceUIScaleCorrection[itr.Count];

			for (int i = 0; i < itr.Count; ++i)
			{
				DeviceUIScaleCorrection correction = ((JObject)itr[i]).ToObject<DeviceUIScaleCorrection>();
				Logger.Log("CALLED LOAD - INDEX: " + correction.partialModelString + " -> " + correction.scale, LoggerCategory.DEBUG_SELBEDOR);
				Corrections[i] = correction;
			}
		}
	}
}
