/// <summary>
/// An item the hero uses up (a potion): made from its item-table row.
/// </summary>
public class UseableItem : Common.Item.Item
{
	public UseableItem(Common.Item.ItemBlueprint blueprint) : base(blueprint)
	{
	}
}
