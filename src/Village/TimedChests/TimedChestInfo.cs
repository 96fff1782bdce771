/*
 * Loader for the timed chest table: reads the "Blueprints/TimedChests" key and deserializes each
 * JSON object as a TimedChestBlueprint.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.TimedChests
{
	/// <summary>
	/// The timed chests' table (Static.TimedChestInfo).
	/// </summary>
	public class TimedChestInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/TimedChests";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<TimedChestBlueprint>();
		}
	}
}
