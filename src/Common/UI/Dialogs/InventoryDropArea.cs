using Common.Item;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A place an item dragged off a hero can be dropped on to go into the backpack.
	/// </summary>
	public class InventoryDropArea : MonoBehaviour
	{
		public Inventory GetInventory()
		{
			return ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory();
		}
	}
}
