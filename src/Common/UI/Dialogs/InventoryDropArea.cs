using Common.Item;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A place an item dragged off a hero can be dropped on to go into the inventory the area
	/// stands for (the backpack unless another is set).
	/// </summary>
	public class InventoryDropArea : MonoBehaviour
	{
		private Inventory inventory;

		public void SetInventory(Inventory inventory)
		{
			this.inventory = inventory;
		}

		public Inventory GetInventory()
		{
			return inventory ?? ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory();
		}
	}
}
