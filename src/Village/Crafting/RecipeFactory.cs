/*
 * Loads recipe blueprints from their data key and turns them into Recipe objects. GetRecipesOfType
 * builds a fresh Recipe for each blueprint of the requested type on every call, so callers never
 * share level or cost state. Each construction repeats the cost table and building lookups.
 */
using System.Collections.Generic;
using Blueprint.Factory;
using Newtonsoft.Json.Linq;
using Village.Buildings;
using Village.Crafting;
using Village.Util;

namespace Village.Crafting
{
	public class RecipeFactory : BlueprintFactory {
		public RecipeFactory() : base() { }
		public RecipeFactory(BlueprintLoader.ErrorLogger errorLogger) : base(errorLogger) { }
		public override string GetBlueprintKey() {
			return "Data/Recipes/roundrecipes";
		}
		protected override BlueprintBase ParseBlueprint(JObject blueprint) {
			return blueprint.ToObject<RecipeBlueprint>();
		}
		/// <summary>
		/// All three known types map to the same Recipe class; any other type is logged and yields
		/// null.
		/// </summary>
		protected override object CreateItem(IBlueprint iblueprint) {
			RecipeBlueprint blueprint = (RecipeBlueprint)iblueprint;
			switch (blueprint.type) {
			case RECIPE_TYPE.WEAPON:
				return new Recipe(blueprint);
			case RECIPE_TYPE.ARMOR:
				return new Recipe(blueprint);
			case RECIPE_TYPE.JEWLERY:
				return new Recipe(blueprint);
			default:
				Common.Util.Logger.Log("RecipeFactory() does not contain an implementation for type: " + blueprint.type, Common.Util.LoggerCategory.NO_CATEGORY);
				break;
			}
			return null;
		}
		public List<Recipe> GetRecipesOfType(RECIPE_TYPE type) {
			List<Recipe> recipes = new List<Recipe>();
			
			// Casts every loaded blueprint to RecipeBlueprint, which is the type ParseBlueprint
			// produces.
			for (int i = 0;	i < blueprints.Length; i++) {
				IBlueprint iblueprint = blueprints [i];
				RecipeBlueprint blueprint = (RecipeBlueprint)iblueprint;
			
				if (blueprint.type == type) {
					recipes.Add ((Recipe)CreateItem (iblueprint));
				}
			}

			return recipes;
		}
	}
}
