using Blueprint.Factory;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Village.Buildings
{
	/// <summary>
	/// The village's buildings (Static.BuildingInfo): one row a building, its id the BUILDING_IDs
	/// value, with its levels.
	/// </summary>
	public class BuildingFactory : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/Buildings";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<BuildingBlueprint>(JSONUtil.Settings);
		}
	}
}
