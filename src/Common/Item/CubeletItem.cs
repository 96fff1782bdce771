namespace Common.Item
{
	/// <summary>
	/// A cubelet in the inventory: a crafting material of a kind (its CUBELET_IDs) and a tier, its
	/// stars; ten of a tier convert into one of the next.
	/// </summary>
	public class CubeletItem : Item
	{
		public CubeletItem(ItemBlueprint blueprint)
			: base(blueprint)
		{
		}

		public CUBELET_IDs BaseCubeletID()
		{
			return blueprint.cubeletItemAttributes.type;
		}

		public int GetStar()
		{
			return blueprint.cubeletItemAttributes.tier;
		}
	}
}
