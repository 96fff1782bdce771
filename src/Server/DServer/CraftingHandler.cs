/*
 * Answers the crafting requests. It can list the id of every recipe blueprint, or craft an item:
 * it checks the chosen level's cubelets and gold, pays them, and stores the new item, giving the
 * payment back if the item cannot be stored. It reaches the item, inventory and building handlers
 * through Handler and keeps no state of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Util;
using Matrix;
using Common.Hero;
using System.Dynamic;
using Game;
using Common.ObjectManager;

namespace Server.DServer
{
  /// <summary>
  /// Keeps no data, so Load and Save read and write nothing (a craft's xp is the building's).
  /// </summary>
  public class CraftingHandler : RequestHandler
  {
    /// <summary>
    /// Method names map to a route number that Handle switches on; both construct names run the
    /// same crafting, so the locked-materials name behaves like the plain one here.
    /// </summary>
    private static Dictionary<string, int> routeMapping = new Dictionary<string, int>()
    {
      { "getRecipes", 0 },
      { "constructEquipableItem", 1 },
      { "constructEquipableItemLockedMaterials", 1 }
    };

    public CraftingHandler()
    {
      storageKey = "Crafting";
    }

    public override void Load(string gameId)
    {
    }

    public override void Save(string gameId)
    {
    }

    public override bool Handle(string method, Request req)
    {
      int route;
      // A null or unlisted method returns false, which leaves the answer to the caller as an
      // unprocessed request.
      if (method != null && routeMapping.TryGetValue(method, out route))
      {
        switch (route)
        {
          case 0:
            GetRecipes(req);
            break;
          case 1:
            ConstructEquipableItem(req);
            break;
          default:
            return false;
        }
        return true;
      }
      else
      {
        return false;
      }
    }

    private void GetRecipes(Request req)
    {
      var responce = new JObject();
      // The ids of the game's recipes.
      var recipes = new JArray();
      foreach (var recipe in ObjectManagerHub.Instance.Static.RecipeFactory.GetBlueprints())
      {
        recipes.Add(recipe.id);
      }
      responce["recipes"] = recipes;

      req.HandleResponse(responce);
    }

    /// <summary>
    /// Crafts the recipe's item at the level asked ("recipe_id", "level": the index of its cost
    /// level): the level's cubelets and gold are paid and the item, with the recipe's empty gem
    /// sockets, goes into the inventory.
    /// </summary>
    private void ConstructEquipableItem(Request req)
    {
      int recipeId = req.RawPayload.Value<int>("recipe_id");
      int level = req.RawPayload.Value<int>("level");
      var cost = ObjectManagerHub.Instance.Static.RecipeCost.GetBlueprint(recipeId) as Village.Crafting.RecipeCost;
      // The level is an index into the cost's levels, so with three levels only 0 to 2 pass; a
      // recipe id with no cost blueprint fails the same way.
      if (cost == null || level < 0 || level >= cost.getLevels().Count)
      {
        req.TryHandleError(Error("no recipe " + recipeId + " at level " + level));
        return;
      }
      var recipeLevel = cost.getLevels()[level];
      var items = Handler<ItemHandler>();
      // Every cubelet requirement is checked against the item counts before any gold is paid, so a
      // shortfall leaves gold and items untouched.
      if (recipeLevel.cubelets.Exists(c => c.amount > items.Count(Common.Item.InventoryManager.GetCubeletItemId(c.id, c.tier))))
      {
        req.TryHandleError(Error("missing cubelets"));
        return;
      }
      if (!Handler<InventoryHandler>().Pay(Common.Item.CURRENCY_IDs.GOLD, recipeLevel.cost))
      {
        req.TryHandleError(Error("not enough gold"));
        return;
      }
      // Cubelets are taken only after the gold payment succeeded, and their counts were already
      // checked above.
      recipeLevel.cubelets.ForEach(c => items.Take(Common.Item.InventoryManager.GetCubeletItemId(c.id, c.tier), c.amount));
      var item = ItemFactory.CreateCraftedItem(recipeId);
      item.itemTier = recipeLevel.tier;
      item.itemVariation = recipeLevel.variation_id;
      var recipe = (Village.Crafting.RecipeBlueprint)ObjectManagerHub.Instance.Static.RecipeFactory.GetBlueprint(recipeId);
      // One empty socket per gem slot of the recipe: a maxGemSlots of 2 gives an array of two new
      // SlotGem.
      item.gemSlots = System.Linq.Enumerable.Range(0, recipe.maxGemSlots).Select(i => new Common.Item.SlotGem()).ToArray();
      // If the item cannot be stored, the gold and every cubelet are given back, so a failed craft
      // costs nothing.
      if (!Handler<ItemHandler>().AddCrafted(item))
      {
        Handler<InventoryHandler>().Add(Common.Item.CURRENCY_IDs.GOLD, recipeLevel.cost);
        recipeLevel.cubelets.ForEach(c => items.Add(Common.Item.InventoryManager.GetCubeletItemId(c.id, c.tier), c.amount));
        req.TryHandleError(Error("no room in the inventory"));
        return;
      }
      // The craft's xp goes to the recipe's workshop (BuildingUtil.GetBuildingTypeForRecipe).
      Handler<BuildingHandler>().AddXp((int)System.Enum.Parse(typeof(Village.Buildings.BUILDING_IDs), recipe.type.ToString()), recipeLevel.xp);
      req.HandleResponse(new JObject { { "crafted_item", JObject.FromObject(item, JSONUtil.AllowIntegerEnumSerializer) } });
    }
  }
}
