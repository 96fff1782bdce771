/*
 * Loads the cubelet conversion entries from "Data/Items/cubelet_conversions", deserializing each
 * JSON object as a CubeletConversion.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	public class CubeletConversions : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Data/Items/cubelet_conversions";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<CubeletConversion>();
		}
	}
}
