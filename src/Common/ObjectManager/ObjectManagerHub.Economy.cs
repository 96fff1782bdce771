using Common.Item;

namespace Common.ObjectManager
{
	/// <summary>
	/// The hub's economy: what the player holds (backpack, equipment, wallet).
	/// </summary>
	public partial class ObjectManagerHub
	{
		public InventoryManager InventoryManager { get; private set; }

		void StartEconomy()
		{
			InventoryManager = new InventoryManager();
		}
	}
}
