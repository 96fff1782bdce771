/*
 * Builds and maintains a grid of inventory slot objects for an InventoryData component on the same
 * object. InitViewModel runs InitInventory, which on first use subscribes to the inventory's item
 * events and to the global selection event, then creates one child per shown slot, keyed by slot
 * index in slotObjects. Item events refresh only the matching slot object. Selection events store
 * the selected item and recompute whether the sell/delete and chest-unlock buttons are shown.
 * OnDestroy removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Item;
using Common.UI.Manager;
using Common.Util;
using Common.Util;
using Common.UI.Elements;
using Common.Dungeon;
using Common.ObjectManager;
using Common.EventManagement;

namespace Common.UI.Dialogs
{
    public class InventoryViewModel : Common.UI.Manager.ViewModel
    {

        public delegate void ConfigureGameInventoryItem(GameInventoryItem Item);
        /// <summary>
        /// Optional hook called on each newly created slot's GameInventoryItem, after its data is
        /// set and before it is stored and positioned.
        /// </summary>
        public ConfigureGameInventoryItem OnItemConfigure;

        public UnityEngine.GameObject InventoryGrid;
        public UnityEngine.GameObject ItemPrefab;
        public UnityEngine.GameObject ItemPrefabCenter;
        public UISlider slider;
        public UIScrollView scrollView;

        public SellDeleteItem sellDelete;
        /// <summary>
        /// These objects stay active only while the sell/delete control is in State.None or hidden;
        /// see UpdateDeleteButtonState.
        /// </summary>
        public List<UnityEngine.GameObject> disableWhileSellDeleteActive;

        public UIButton unlockChestButton;

        protected InventoryData inventoryData;

        private GameInventoryItem selectedItem;
        /// <summary>
        /// Maps a slot's index in the inventory's slot list to its created object. Slots rejected
        /// by ShowSlot have no entry, so lookups must check the key.
        /// </summary>
        protected Dictionary<int, UnityEngine.GameObject> slotObjects = new Dictionary<int, UnityEngine.GameObject>();

        /// <summary>
        /// Set through SetDeleteButtonVisible; when false, the delete control stays hidden even
        /// with an item selected.
        /// </summary>
        private bool deleteButtonVisible = true;

        /// <summary>
        /// The inventoryData null check makes subscription and slot creation happen once. Later
        /// calls only reset the scroll position and slider, re-link sellDelete and add the unlock
        /// click handler.
        /// </summary>
        protected virtual void InitInventory()
        {
            scrollView.ResetPosition();

            if (inventoryData == null)
            {
                inventoryData = GetComponent<InventoryData>();

                if(inventoryData != null)
                {
                    inventoryData.GetData().Dispatcher.AddListener<ItemEvent>(OnInventoryUpdated);
                    Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUIElement);

                    ItemInit();
                }
            }

            scrollView.ResetPosition();

            if(slider != null)
            {
                slider.value = 0;
            }

            if( sellDelete != null )
            {
                sellDelete.SetViewModel(this);
            }
            if( unlockChestButton != null )
            {
                EventDelegate.Add(unlockChestButton.onClick, OnChestUnlock);
            }
        }

        /// <summary>
        /// Re-syncs both buttons when the view is shown again and calls Trigger on the stored
        /// selection's SelectedUIElement.
        /// </summary>
        protected virtual void OnEnable() 
        {
            if( unlockChestButton != null )
            {
                UpdateUnlockChestButtonState();
            }

            if( sellDelete != null )
            {
                UpdateDeleteButtonState();
            }

            if( selectedItem != null )
            {
                selectedItem.GetComponent<SelectedUIElement>().Trigger();
            }
        }

        private bool HasAvailableDeleteButton() { return sellDelete != null; }
        /// <summary>
        /// Unlock is offered only with a button assigned and either no dungeon in the current
        /// activity or one not yet completed.
        /// </summary>
        private bool HasAvailableUnlockButton() 
        {
            DungeonInstance dungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;
            return unlockChestButton != null && (dungeon == null || !dungeon.dungeonHasBeenCompleted());
        }

        /// <summary>
        /// Opens the wing chest dialog for the selected item, passing its inventory, the item cast
        /// to a chest and IsDirty as the server-unlock flag. IsDirty becomes true once any slot
        /// update arrives. Clearing selectedItem means further clicks do nothing until another item
        /// is selected.
        /// </summary>
        private void OnChestUnlock()
        {
            if( selectedItem != null )
            {
                WingChestData chestData = new WingChestData();
                chestData.PlayerInventory = selectedItem.GetInventory();
                chestData.ChestItem = Helpers.ChestCast.CastTo(selectedItem.GetItem());
                chestData.IsServerUnlock = IsDirty;

                UnityEngine.GameObject dialogGO = ObjectManagerHub.Instance.DialogManager.ShowDialog<WingChestDataRef, WingChestData>(DIALOG_TYPE.WING_CHEST_DIALOG, chestData, this.gameObject);

                selectedItem = null;
            }
        }

        /// <summary>
        /// index counts every slot, shown or not, so each object keeps its real slot index for
        /// slotObjects and positioning even when ShowSlot skips some.
        /// </summary>
        protected virtual void ItemInit()
        {
            int index = 0;
            foreach (InventorySlot slot in inventoryData.GetData().slots)
            {
                if (ShowSlot(slot))
                {
                    CreateSlotInstance(index, slot);
                }
                ++index;
            }
        }

        /// <summary>
        /// Subclasses can override this to filter slots; the base version shows all of them.
        /// </summary>
        protected virtual bool ShowSlot(InventorySlot slot)
        {
            return true;
        }

        protected virtual void OnDestroy()
        {
            if (inventoryData != null)
            {
                if (inventoryData.GetData() != null)
                {
                    if (inventoryData.GetData().Dispatcher != null)
                    {
                        inventoryData.GetData().Dispatcher.RemoveListener<ItemEvent>(OnInventoryUpdated);
                        Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUIElement);
                    }
                }
            }
        }

        /// <summary>
        /// Only successful add and remove events refresh a slot; failed events and unlisted types
        /// are ignored.
        /// </summary>
        protected virtual void OnInventoryUpdated( ItemEvent e )
        {
            switch( e.type )
            {
                case ITEM_EVENT_TYPE.ADD:
                case ITEM_EVENT_TYPE.ADD_TO_EXISTING_SLOT:
                case ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT:
                case ITEM_EVENT_TYPE.REMOVE:
                case ITEM_EVENT_TYPE.REMOVE_SLOT:
                    UpdateSlot( e.index );
                    break;
                case ITEM_EVENT_TYPE.ADD_FAILED:
                case ITEM_EVENT_TYPE.REMOVE_FAILED:
                    break;
            }
        }

        private void UpdateSlot( int slotIndex )
        {
            // Set before the early return, so every refreshing event marks the view dirty, even
            // for a slot without an object.
            IsDirty = true;

            // The method returns when no slots were built, or when the slot has no object.
            if (slotObjects.Count == 0 || !slotObjects.ContainsKey(slotIndex))
            {
                return;
            }

            slotObjects[slotIndex].GetComponent<GameInventoryItem>().UpdateItem();
        }

        protected virtual void CreateSlotInstance( int slotIndex, InventorySlot slot )
        {
            // Within each block of 15 indices, 1, 4, 7 and 10 use ItemPrefabCenter. Index 13 has
            // 13 % 3 == 1 but 13 % 15 == 13 > 12, so it uses ItemPrefab; 16 gives 1 and 1, so it
            // uses the center prefab again.
            UnityEngine.GameObject prefab = (ItemPrefabCenter != null && slotIndex % 3 == 1 && slotIndex % 15 <= 12) ? ItemPrefabCenter : ItemPrefab;
            UnityEngine.GameObject clone = NGUITools.AddChild(InventoryGrid, prefab);
            GameInventoryItem inv = clone.GetComponent<GameInventoryItem>();
            inv.SetData(slot, inventoryData.GetData());
            UpdateGameInventoryItemParams(inv);

            // Indexer assignment replaces an earlier entry for the same index, where Add would
            // throw.
            slotObjects[slotIndex] = clone;
            SetSpritePosition(clone, slotIndex);
        }

        /// <summary>
        /// Places the item sprite at its slot's grid position
        /// </summary>
        /// <param name="sprite">Item Sprite</param>
        /// <param name="slotIndex">Slot index</param>
        protected virtual void SetSpritePosition( UnityEngine.GameObject sprite, int slotIndex )
        {
            UnityEngine.Vector2 pos = EquipmentUITools.GetGridPosition( slotIndex );
            // Grid cells are 90 by 92 units and y is negated so rows run downward, for example
            // grid position (2, 1) becomes (180, -92, 0).
            sprite.transform.localPosition = new UnityEngine.Vector3(pos.x * 90f, -pos.y * 92f, 0);
        }

        protected virtual void UpdateGameInventoryItemParams(GameInventoryItem gameInv)
        {
            if(OnItemConfigure != null)
            {
                OnItemConfigure(gameInv);
            }
        }

        public override void InitViewModel()
        {
            InitInventory();
        }

        public Inventory GetInventory()
        {
            return inventoryData.GetData();
        }

        /// <summary>
        /// Selection is recorded only when at least one button could act on it. A selected object
        /// without a GameInventoryItem yields null, which hides both buttons.
        /// </summary>
        protected void OnSelectedUIElement( SelectedUIEvent e )
        {
            if( HasAvailableDeleteButton() || HasAvailableUnlockButton() )
            {
                selectedItem = e.SelectedGameObject.GetComponent<GameInventoryItem>();

                if( HasAvailableDeleteButton() )
                {
                    UpdateDeleteButtonState();
                }
                if( HasAvailableUnlockButton() )
                {
                    UpdateUnlockChestButtonState();
                }
            }
        }

        public void UpdateDeleteButtonState()
        {
            UnityEngine.GameObject deleteButtonGo = sellDelete.gameObject;

            // Hidden when nothing is selected or the selected slot's GetItem returns null.
            deleteButtonGo.SetActive( HasAvailableDeleteButton() && deleteButtonVisible && selectedItem != null && selectedItem.GetItem() != null );

            sellDelete.SetItem( selectedItem );

            // Targets are enabled when sell/delete is in State.None or its object is hidden, so
            // they are disabled only while a visible control is in another state.
            GameObjectUtil.SetActive(sellDelete.GetState() == SellDeleteItem.State.None || !sellDelete.gameObject.activeSelf, disableWhileSellDeleteActive.ToArray());
        }

        public void UpdateUnlockChestButtonState()
        {
            UnityEngine.GameObject deleteButtonGo = unlockChestButton.gameObject;

            // Beyond the delete conditions, the selected item's type must be CHEST.
            deleteButtonGo.SetActive( HasAvailableUnlockButton() && selectedItem != null && selectedItem.GetItem() != null && selectedItem.GetItem().itemType == ITEM_TYPE.CHEST );
        }

        public void SetDeleteButtonVisible(bool value)
        {
            deleteButtonVisible = value;
            // Requires sellDelete to be assigned, because UpdateDeleteButtonState uses it without
            // a check.
            UpdateDeleteButtonState();
        }

        /// <summary>
        /// Uses the same guards as OnEnable, because both update methods dereference their button.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            if( sellDelete != null )
            {
                UpdateDeleteButtonState();
            }
            if( unlockChestButton != null )
            {
                UpdateUnlockChestButtonState();
            }
        }
    }
}
