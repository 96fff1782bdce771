using Common.Item;
using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// The inventory an inventory view shows; null until SetData is called.
	/// </summary>
	public class InventoryData : MonoBehaviour, IData<Inventory>
	{
		private Inventory inventory;

		public void SetData(Inventory data)
		{
			inventory = data;
		}

		public Inventory GetData()
		{
			return inventory;
		}
	}
}
