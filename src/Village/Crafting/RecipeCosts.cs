/*
 * Loads the recipe cost entries from "Data/Recipes/recipecosts", deserializing each JSON object as
 * a RecipeCost.
 */
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Village.Crafting
{
	public class RecipeCosts : BlueprintLoader
	{
		public override string GetBlueprintKey()
		{
			return "Data/Recipes/recipecosts";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<RecipeCost>();
		}
	}
}
