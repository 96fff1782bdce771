using Common.Item;
using Village.Crafting;

namespace Common.EventManagement
{
	/// <summary>
	/// An item was crafted from the recipe named idString.
	/// </summary>
	public class ItemCraftedEvent : GameEvent
	{
		public readonly string idString;

		public readonly RECIPE_TYPE recipeType;

		public readonly EQUIPABLE_ITEM_TYPE equipableType;

		public ItemCraftedEvent(string idString, RECIPE_TYPE recipeType, EQUIPABLE_ITEM_TYPE equipableType)
		{
			this.idString = idString;
			this.recipeType = recipeType;
			this.equipableType = equipableType;
		}
	}
}
