using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	/// <summary>
	/// The items of the game; an item is made as the kind its blueprint's type names.
	/// </summary>
	public class ItemFactory : BlueprintFactory
	{
		public override string GetBlueprintKey()
		{
			return "Data/Items/items";
		}

		protected override BlueprintBase ParseBlueprint(JObject json)
		{
			return json.ToObject<ItemBlueprint>();
		}

		protected override object CreateItem(IBlueprint iblueprint)
		{
			ItemBlueprint blueprint = (ItemBlueprint)iblueprint;
			switch (blueprint.type)
			{
			case ITEM_TYPE.CHEST:
				return new Chest(blueprint);
			case ITEM_TYPE.COMBINABLE:
				return new CombinableItem(blueprint);
			default:
				return new Item(blueprint);
			}
		}
	}
}
