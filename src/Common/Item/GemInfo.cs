/*
 * Loads the gem entries from "Data/Items/gems", deserializing each JSON object as a GemBlueprint.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	public class GemInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Data/Items/gems";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<GemBlueprint>();
		}
	}
}
