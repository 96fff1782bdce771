/*
 * Pickup that holds an item id and amount and shows the item's mesh under itemRoot. When collected
 * it adds the item to the player inventory, but only during an activity or while the tutorial
 * cleanup applies. In an activity it also sends the taken loot to the server. A HUD message
 * appears when the item does not fit.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;
using Common.Item;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Tutorial;

namespace Game.Gameplay
{
	public class ItemPickup : Pickup
	{
		public GameObject itemRoot;
		protected int itemId;
		protected int itemAmount;

		public virtual void SetItem(int item, int amount)
		{
			itemId = item;
			itemAmount = amount;
			// Any earlier item mesh is removed first, so repeated calls leave a single model,
			// shown at four times its scale at the root's origin.
			GameObjectUtil.DestroyChildren(itemRoot);
			GameObject itemGo = ItemUtil.CreateItemObject(item);
			if(itemGo != null)
			{
				itemGo.transform.parent = itemRoot.transform;
				itemGo.transform.localScale = Vector3.one * 4;
				itemGo.transform.localPosition = new Vector3(0, 0, 0);
			}
			else
			{
				Logger.LogWarning("No item mesh found for item: " + itemId,LoggerCategory.NO_CATEGORY);
			}
		}

		public override void CopyMaterialValues (GameObject go)
		{
			var ip = go.GetComponent<ItemPickup>();
			ip.SetItem(itemId, itemAmount);
		}

		protected override bool FitsInventory ()
		{
			var playerInv = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			// A missing inventory counts as not fitting.
			if(playerInv!=null)
			if(playerInv.CanAddItem((Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemId), itemAmount))
				return true;
			return false;
		}

		protected override string CantFitInventoryMessage ()
		{
			// The item's localized name is passed together with a prefix key as the two parameters
			// of this text.
			string hudMessageKey = "hud_message_inventory_cant_fit_item_";
			string[] hudMessageParameter = new string[2];
			hudMessageParameter[0] = "hud_message_inventory_cant_fit_item_name_prefix";
			hudMessageParameter[1] = ((Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemId)).GetName();
			return LocaUtil.GetText( hudMessageKey, hudMessageParameter);
		}

		protected override bool OnlyPickUpIfFitsInventory ()
		{
			return true;
		}

		bool AddItemToInventory(Inventory backpack)
		{
			// In a dungeon or arena the item goes into the backpack and reaches the server as it is
			// taken.
			if(ObjectManagerHub.Instance.currentActivity.HasActivity())
			{
				// When the backpack refuses the item, nothing is sent to the server.
				if(!backpack.AddByCategoryAndUpdateCount(itemId, itemAmount, true))
					return false;
				Game.Loot.Base taken = new Game.Loot.Base();
				taken.AddItem(new Common.Material.Item(itemId, itemAmount));
				Server.GameServer.Send(Game.Loot.LootManager.AddLootCommand, taken.ToJObject());
				return true;
			}
			else if(TutorialManager.ShouldCleanupTutorial())
				return backpack.AddByCategoryAndUpdateCount(itemId, itemAmount, true);
			else
				LogAddToInventoryWarning();
			return false;
		}

		protected override void AddToUI()
		{
			base.AddToUI();
			
			// Checked before the add, so the message reflects the inventory as it was before this
			// pickup tried to add its item.
			bool fitsInventory = FitsInventory();
			var backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			if(backpack != null)
			{
				if(AddItemToInventory(backpack))
				{
					// The pickup event is dispatched only when the item was actually added.
					Events.Instance.Dispatch(new PickupEvent(itemId,itemAmount));
				}
			}
			if(!fitsInventory)
			{
				ObjectManagerHub.Instance.DialogManager.ActionButtons.ShowHUDMessage(CantFitInventoryMessage(),true);
			}
		}

		public override void OnCollectedTriggered()
		{
			if(ObjectManagerHub.Instance == null) return;
			var invButtonGO = ObjectManagerHub.Instance.DialogManager.GetPosition(UIPositions.Positions.INVENTORY);
			InventoryButton ib = invButtonGO.GetComponent<InventoryButton>();
			ib.ShowItem((Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemId));
		}

		protected override void Update()
		{
			// Spins the mesh about the vertical axis through the pickup at rotationSpeed degrees
			// per second.
			itemMesh.RotateAround(cachedTransform.position, Vector3.up, Time.deltaTime*rotationSpeed);
			base.Update();
		}
	}
}
