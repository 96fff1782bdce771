using Common.Material;

namespace Game.Loot
{
	/// <summary>
	/// The loot one dropper is about to hand out, put together piece by piece.
	/// </summary>
	public class LootReceiver : Base
	{
		public void Add(Currency currency)
		{
			AddCurrency(currency);
		}

		public void Add(Item item)
		{
			AddItem(item);
		}

		public void Add(Cubelet cubelet)
		{
			AddCubelet(cubelet);
		}

		/// <summary>
		/// The receiver holding more pieces of loot is served first (LootUtil.SortReceivers).
		/// </summary>
		public int GetSortPriority()
		{
			return items.Count + currencies.Count + cubelets.Count + uniqueIds.Count + costumes.Count;
		}

		/// <summary>A unique item (by its GUID) that must not drop again.</summary>
		public void Remove(string guid)
		{
			RemoveUniqueId(guid);
		}
	}
}
