/*
 * Loader for the crafting cost table: reads the "Blueprints/CraftingCosts" key and deserializes
 * each JSON object as a plain BlueprintBase.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.Crafting.Cost
{
	/// <summary>
	/// The crafting cost table (Static.CostInfo).
	/// </summary>
	public class CraftingCostInfo : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Blueprints/CraftingCosts";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<BlueprintBase>();
		}
	}
}
