namespace Common.Item
{
	/// <summary>
	/// An item made from its blueprint.
	/// </summary>
	public class Item
	{
		protected ItemBlueprint blueprint;

		public int dataId;

		public ITEM_TYPE itemtype;

		public Item(ItemBlueprint blueprint)
		{
			this.blueprint = blueprint;
			dataId = blueprint.id;
			itemtype = blueprint.type;
		}

		/// <summary>
		/// Uses the item from the inventory; an item with no use does nothing and says so.
		/// </summary>
		public virtual bool TryUse(Inventory inventory)
		{
			return false;
		}
	}
}
