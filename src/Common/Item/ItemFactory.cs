using System.Collections.Generic;
using Blueprint.Factory;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	/// <summary>
	/// The items of the game; an item is made as the kind its blueprint's type names.
	/// </summary>
	public class ItemFactory : BlueprintFactory
	{
		/// <summary>
		/// The crafted items the player has met, by GUID.
		/// </summary>
		private readonly Dictionary<string, CraftedItemData> craftedItems = new Dictionary<string, CraftedItemData>();

		/// <summary>
		/// A later record of the same GUID replaces the earlier one.
		/// </summary>
		public void AddCraftedItemData(CraftedItemData data)
		{
			craftedItems[data.GUID] = data;
		}

		/// <summary>
		/// A new item made from the crafted item of this GUID; null for an unknown GUID.
		/// </summary>
		public Item GetItemByUID(string uid)
		{
			CraftedItemData data;
			return uid != null && craftedItems.TryGetValue(uid, out data) ? new EquipableItem(data) : null;
		}

		/// <summary>
		/// The ids of the items of the type, in table order.
		/// </summary>
		public List<int> GetItemsIDSByType(ITEM_TYPE type)
		{
			List<int> ids = new List<int>();
			foreach (BlueprintBase row in GetBlueprints())
			{
				if (((ItemBlueprint)row).type == type)
				{
					ids.Add(row.id);
				}
			}
			return ids;
		}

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
			case ITEM_TYPE.USEABLE:
				return new UseableItem(blueprint);
			case ITEM_TYPE.CUBELET:
				return new CubeletItem(blueprint);
			case ITEM_TYPE.SKILLBOOK:
				return new SkillbookItem(blueprint);
			default:
				return new Item(blueprint);
			}
		}
	}
}
