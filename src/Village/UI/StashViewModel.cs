using System;
using System.Collections.Generic;
using Village.Buildings;
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Manager;
using Common.Item;
using Server;
using Common.UI.Elements;
using Village.UI;
using Common.Util;
using Common.UI;
using Tutorial;
using Helpers;

using UIManagement;

namespace Village.UI {
	/**
	 * Controls the stash view. This will have two inventories and one big game inventory item.
	 * Clicking on the game item will open a model display and itemtext.
	 */
	public class StashViewModel : ViewModel, IHistory {

		public delegate void ModelDisplayEvent(Item item);
		public ModelDisplay modelDisplay;
		public InventoryViewModel leftInventory;
		 
		public InventoryViewModel rightInventory;
		public GameObject sellItemContainer;
		public UILabel sellItemButtonLabel;
		public UILabel levelLabel;
		private StashData data;

		private GameInventoryItem selectedItem;
		public event ModelDisplayEvent OnSetModelDisplayEvent;
		
		public override void InitViewModel() {
			// The StashData component is looked up once and kept for later calls to InitViewModel.
			if( data == null ) {
				data = this.GetComponent<StashData>();
			}

			levelLabel.text = ObjectManagerHub.Instance.BuildingManager.GetBuilding( BUILDING_IDs.STASH).GetLevelString();
			InitInventoryViewModelData();
			Events.Instance.AddListener<SelectedUIEvent>(new Events.EventDelegate<SelectedUIEvent>(OnSelectedUIElement));
			ShowDefaultInfoText();
			sellItemContainer.SetActive(false);
		}

		/**
		 * Sets the inventories data
		 */
		private void InitInventoryViewModelData() {
			if (this.leftInventory != null) {
				// Index 0 of the stash data feeds the left panel and index 1 the right, so the
				// list needs two entries when both panels are assigned.
				InitInventoryViewModel(this.leftInventory, GetInventory(data, 0));
			}
			if (this.rightInventory != null) {
				InitInventoryViewModel(this.rightInventory, GetInventory(data, 1));
			}
				
		}

		/**
		 * Initialize an InventoryVieModel.
		 */
		private void InitInventoryViewModel(InventoryViewModel model, Inventory inventory) {
			InventoryData data = model.gameObject.AddComponent<InventoryData>();
			model.OnItemConfigure += new InventoryViewModel.ConfigureGameInventoryItem(OnItemConfigure);
			data.SetData( inventory );
			model.InitViewModel();
		}

		/**
		 * gets an inventory from StashData by Index
		 */
		private Inventory GetInventory( StashData data, int index) {
			return ((IData<List<Inventory>>)this.data).GetData()[index];
		}

		/**
		 * We dont just keep the item in this inventory we also switch the inventory
		 * if there is an item in the other inventory. Called when the user clicks on the move button.
		 */
		public void OnMoveButtonClicked() {
			if(selectedItem == null)
				return;

			Inventory myInventory = selectedItem.GetInventory();
			Inventory otherInventory = GetOtherInventoryVM( selectedItem.GetInventory() ).GetInventory();
			
			if(!selectedItem.IsEmpty()) { 
				
				// One unit is added to the other inventory before it is removed from this one, and
				// only once it was added. Each click moves a single unit.
				bool success = otherInventory.AddItem(selectedItem.GetItem(), 1, false);

				bool removed = success && myInventory.RemoveItem(selectedItem.GetItem(), 1, false);
			}
		}

		/**
		 * Sells the item and resets the sell button
		 */
		public void OnSellButtonClicked() {
			// Selling and selection are both ignored while this flag on the same manager is set.
			if( GameServer.IsBusy )
				return;

			if(selectedItem.IsEmpty())
				return;

			DraggableItem.CancelDrag();
			ItemSeller seller = new ItemSeller(selectedItem.GetInventory());
			seller.AddItem(selectedItem.GetItem());
			seller.SetItemRemovedListener(SellDone);
			
			// Unsaved moves in either panel go into the same composite request as the sale, with
			// the save delegate ahead of the sell delegate. The dirty flags are cleared after
			// sending so OnDestroy does not save them again.
			if(leftInventory.IsDirty || rightInventory.IsDirty) {
				CompositeRequest request = new CompositeRequest("cmd_save_inventory", null, RequestType.Normal);
				request.AddDelegate(ObjectManagerHub.Instance.InventoryManager.DataChanged);
				request.AddDelegate(seller.SellDataChanged);
				request.Run(null);
				GameServer.Send(request);
				leftInventory.IsDirty = rightInventory.IsDirty = false;
			} else {
				// With nothing unsaved, the seller runs without a preceding save.
				seller.SellItems();
			}
		}

		/**
		 * When the item got sold we just reset the infos and update the data
		 */
		private void SellDone() {
			// An empty slot means the last unit was sold, so the sell panel and preview are
			// cleared. Otherwise the remaining stack stays previewed.
			if(selectedItem.IsEmpty()) {
				sellItemContainer.SetActive(false);
				SetModelDisplayItem(null);
			} else {
				SetModelDisplayItem(selectedItem.GetItem());
			}
		}

		/**
		 * Updates the modeldisplay and callbacks
		 */
		private void SetModelDisplayItem(Item item) {
			modelDisplay.SetItem(item);
			// Listeners get the same item as the model display, including null.
			if(OnSetModelDisplayEvent != null)
				OnSetModelDisplayEvent(item);
		}

		/**
		 * Returns the other inventory vm based of a given inventory
		 */
		private InventoryViewModel GetOtherInventoryVM(Inventory inventory) {
			// The other panel is the first one whose inventory is a different reference. Null is
			// returned when every assigned panel shares the given inventory.
			foreach(InventoryViewModel ivm in GetInventoryList()) {
				if(ivm.GetInventory() != inventory) {
					return ivm;
				}
			}
			return null;
		}

		/**
		 * Returns a list of inventory view models.
		 */
		private List<InventoryViewModel> GetInventoryList() {
			List<InventoryViewModel> list = new List<InventoryViewModel>();

			if (this.leftInventory != null) {
					list.Add(this.leftInventory);
			}

			if(this.rightInventory != null) {
				list.Add(this.rightInventory);
			}

			return list;
		}

		/**
		 * Will be invoked whenever someone if selecting a UI element. Display item and infos
		 */
		private void OnSelectedUIElement(SelectedUIEvent e) {
			if(GameServer.IsBusy)
				return;

			//show that we have no item selected
			Item selectedItem = null;

			//if the selected UI element is an item, get data
			if(e.EventType == UI_ELEMENT_TYPE.ITEM) {
				this.selectedItem = e.SelectedGameObject.GetComponent<GameInventoryItem>();
				selectedItem = this.selectedItem.GetItem();
			}

			//update ModelDisplay
			if(modelDisplay != null)
				SetModelDisplayItem(selectedItem);

			if(selectedItem != null) {
				int sellValue = selectedItem.GetSellValue();
				// Items with a sell value of zero or less get no sell panel.
				if(sellValue > 0) {
					sellItemContainer.SetActive(true);
					
					//update text
					SetInfo(selectedItem.GetInfoText());
					sellItemButtonLabel.text = sellValue.ToString();
				} else {
					sellItemContainer.SetActive(false);
				}
			} else {
				ShowDefaultInfoText();
				sellItemContainer.SetActive(false);
			}
		}

		/**
		 * Will show a default text in the items infotext.
		 */
		void ShowDefaultInfoText() {
			SetInfo( new InfoData(LocaUtil.GetText(StringTable.GetString2(120987))) );
		}

		/**
		 * Configures the game item to be moved on doubleclick
		 */
		void OnItemConfigure(GameInventoryItem item) {
			// Double-clicking an item moves it the same way as the move button.
			item.moveOnDoubleClick = true;
		}

		void OnDestroy() {
			// Moves not yet saved are flushed through the manager when the view goes away, and
			// then the flags are cleared.
			if(leftInventory.IsDirty || rightInventory.IsDirty) {
				CompositeRequest.SendComposite("item/update", null, ObjectManagerHub.Instance.InventoryManager.DataChanged);
				leftInventory.IsDirty = rightInventory.IsDirty = false;
			}		 
			// Removing with a new delegate instance works because delegate equality compares
			// target and method.
			leftInventory.OnItemConfigure -= new InventoryViewModel.ConfigureGameInventoryItem(OnItemConfigure);
			rightInventory.OnItemConfigure -= new InventoryViewModel.ConfigureGameInventoryItem(OnItemConfigure);
			Events.Instance.RemoveListener<SelectedUIEvent>(new Events.EventDelegate<SelectedUIEvent>(OnSelectedUIElement));
		}
		public void OnHistoryBack() {
			UIExtension.CloseDialogForObject(this, string.Empty);
		}
	}
}
