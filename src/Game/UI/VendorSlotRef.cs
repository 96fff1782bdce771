namespace Game.UI
{
	using Common.Dungeon;
	using Common.Item;
	using Common.Material;
	using Item = Common.Item.Item;
	using UnityEngine;

	/**
	 * @info UI Frames
	 * Class representing the dungeon vendor Slot.
	 * This class is used to handle references and retrieval via Unity's Gameobject hierarchy.
	 **/
	public class VendorSlotRef : MonoBehaviour, global::Common.Info.IInfo
	{
		/**
		 * @info UI Frames
		 **/
		public global::Common.UI.Elements.ItemIcon itemIcon;

		/**
		 * @info UI Frames
		 **/
		DungeonVendorPurchase purchase;

		/**
		 * @info UI Frames
		 **/
		DungeonVendorSlot dataObject;

		/**
		 * @info UI Frames
		 **/
		Item item;

		/* Functions */

		/**
		 * @info UI Frames
		 * Set the data. The vendor purchase is created here.
		 **/
		public void SetData(DungeonVendorSlot s)
		{
			this.dataObject = s;
			// A new purchase is built on every call, so a reused slot never keeps the previous
			// entry's purchase.
			this.purchase = new global::Common.Dungeon.DungeonVendorPurchase();
			this.purchase.Init(s);
			// UpdateData reads dataObject.item_id, so it must run after the assignment above.
			this.UpdateData();
		}

		/**
		 * @info UI Frames
		 **/
		public DungeonVendorSlot GetData()
		{
			return this.dataObject;
		}

		/**
		 * @info UI Frames
		 **/
		private void UpdateData()
		{
			this.item = global::Helpers.ItemResolver.Resolve(global::Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(this.dataObject.item_id));
			this.itemIcon.Set(item);
		}

		/**
		 * @info UI Frames
		 **/
		public void Buy(CreateFinished callback)
		{
			// Room is checked for one unit only. When it fails, a popup is shown and the callback
			// is never invoked.
			if (global::Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().hasEnoughInventorySpace() == true)
			{
				global::Common.Material.CreateUtil.Create(purchase, callback, null, gameObject);
			}
			else
			{
				global::Common.Util.PopUpUtil.ShowPopUp(global::Helpers.StringTable.GetString2(86792), global::Helpers.StringTable.GetString2(86851), null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, global::Common.Util.PopUpUtil.ButtonType.Ok, true, true, null, 0);
			}
		}

		/**
		 * @info UI Frames
		 */
		public Item GetItem()
		{
			return this.item;
		}

		/**
		 * @info UI Frames
		 */
		public global::Common.UI.Dialogs.InfoData GetInfoText()
		{
			// item stays null until SetData has run, and callers get null in that case.
			if (this.item != null)
			{
				return this.item.GetInfoText();
			}

			return null;
		}
	}
}
