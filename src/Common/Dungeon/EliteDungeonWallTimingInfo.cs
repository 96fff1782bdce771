using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Dungeon
{
	/// <summary>
	/// The elite dungeons' wall timing table (Static.EliteDungeonWallTimingInfo).
	/// </summary>
	public class EliteDungeonWallTimingInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/EliteDungeonWallTimings";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<BlueprintBase>();
		}
	}
}
