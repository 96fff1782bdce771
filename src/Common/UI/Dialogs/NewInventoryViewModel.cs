/*
 * Shows an inventory's slots as item widgets on grid pages that are viewed two at a time, with an
 * optional widget for unlocking the next slot. Pages are found by walking up from each
 * GameInventoryItem and stored in allPages under consecutive integer keys, while unbound widgets
 * wait in emptyItemQueue. ItemInit binds widgets from the queue slot by slot, adding a page from
 * the itemGrid prefab whenever the queue runs dry, then hides leftovers and centres on the current
 * pair. Slot-add events rebuild the slots at once, or on the next OnEnable through IsDirty when
 * the object is inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.EventManagement;
using Common.Item;
using Common.UI.Elements;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Controls a store of inventory items.
    /// </summary>
    public class NewInventoryViewModel : InventoryViewModel
    {
        /// <summary>
        /// Copied to each widget's canUse in UpdateGameInventoryItemParams.
        /// </summary>
        public bool canUseItems = false;

        public GameObject itemGrid;
        public PageNavBehaviour pageNav;
        /// <summary>
        /// Filter applied by ShowSlot; DEFAULT shows every slot.
        /// </summary>
        public ITEM_TYPE showOnly = ITEM_TYPE.DEFAULT;

        public GameObject inventoryUnlockPrefab;
        public InventorySlotUnlockRef inventoryUnlock;

        /// <summary>
        /// Widgets found on pages but not yet bound to a slot, in discovery order;
        /// CreateSlotInstance takes from the front.
        /// </summary>
        private Queue<GameInventoryItem> emptyItemQueue = new Queue<GameInventoryItem>();
        /// <summary>
        /// Keys run 0 to Count-1 in discovery order; removal in ReplaceInventory depends on them
        /// staying consecutive.
        /// </summary>
        private Dictionary<int, GameObject> allPages = new Dictionary<int, GameObject>();
        private GameObject secretPage;
        /// <summary>
        /// Index of the visible pair, so pages 2*currentPage and 2*currentPage+1 are shown.
        /// </summary>
        private int currentPage;

        /// <summary>
        /// Widget count at the last CreateUnlocker call, compared there to decide whether to jump
        /// to the last page.
        /// </summary>
        private int prevItemCount;

        private UICenterOnChild centeringScroller;

        private bool firstInit;

        /// <summary>
        /// Icons of the shown pair that currently have VisibleInGUI set.
        /// </summary>
        private ItemIcon[] currentIcons;


        public override void InitViewModel()
        {
            base.InitViewModel();
            prevItemCount = slotObjects.Count;
            if (inventoryUnlockPrefab != null)
            {
                CreateUnlocker();
            }
            // Set after CreateUnlocker, so the jump to the last page only happens on later calls.
            firstInit = true;
        }

        public void ReplaceInventory(Inventory i)
        {
            // Without data nothing is rebuilt; only the grid layout and page are reset.
            if (inventoryData != null)
            {
                foreach (GameObject obj in allPages.Values)
                {
                    GameInventoryItem[] items = obj.GetComponentsInChildren<GameInventoryItem>(true);
                    foreach (GameInventoryItem item in items)
                    {
                        // Binding every widget to an empty slot clears what it showed from the old
                        // inventory.
                        item.SetData(new InventorySlot(), inventoryData.GetData());
                    }
                }

                // ItemInit refills the queue from the grid through FindGameInventoryItems.
                emptyItemQueue = new Queue<GameInventoryItem>();

                //delete pages
                while (allPages.Count > 2)
                {
                    // Because keys are consecutive the highest is always Count-1, so pages go from
                    // the end and pages 0 and 1 stay.
                    GameObject removePage = allPages[allPages.Count - 1];
                    NGUITools.Destroy(removePage);
                    allPages.Remove(allPages.Count - 1);
                }

                slotObjects.Clear();

                Inventory oldData = inventoryData.GetData();
                // The listeners must leave the old inventory before SetData replaces it. Afterwards
                // no reference to the old inventory remains.
                oldData.Dispatcher.RemoveListener<ItemEvent>(OnInventoryUpdated);
                oldData.Dispatcher.RemoveListener<SlotEvent>(OnAddedSlots);

                // Setting new inventory
                inventoryData.SetData(i);
                Inventory newData = inventoryData.GetData();
                newData.Dispatcher.AddListener<ItemEvent>(OnInventoryUpdated);
                // The slot-add listener is only attached while a slot remains to unlock.
                if (inventoryUnlockPrefab != null && newData.NextSlotToUnlock() != null)
                {
                    newData.Dispatcher.AddListener<SlotEvent>(OnAddedSlots);
                }

                ItemInit();
            }

            var grid = InventoryGrid.GetComponent<UIGrid>();
            grid.Reposition();
            // Shows the first pair of pages after the swap.
            pageNav.CurrentPage = 0;
        }

        private void CreateUnlocker()
        {
            if(inventoryUnlockPrefab == null)
            {
                return;
            }

            // Null when no slot remains to unlock, and then no widget is added.
            var unlocker = inventoryData.GetData().NextSlotToUnlock();

            if (unlocker != null)
            {
                // Added as the grid's last child, so after Reposition it follows the final page.
                var go = NGUITools.AddChild(InventoryGrid, inventoryUnlockPrefab);
                inventoryUnlock = go.GetComponent<InventorySlotUnlockRef>();
                inventoryUnlock.SetData(unlocker);
            }

            InventoryGrid.GetComponent<UIGrid>().Reposition();

            // An even page count fills every pair, so the unlocker needs one more page; e.g. 4
            // pages give 2 plus 1 = 3, while 3 pages give 2 with the unlocker beside the third
            // page.
            pageNav.PageCount = GetPageCount() + (allPages.Count % 2 == 0 &&
                                       unlocker != null ? 1 : 0);

            if (firstInit)
            {
                // A changed count means slots were added, so the view moves to the last page where
                // they and the unlocker sit.
                if (prevItemCount != slotObjects.Count)
                {
                    pageNav.CurrentPage = pageNav.PageCount - 1;
                }
            }

            if (unlocker != null)
            {
                inventoryData.GetData().Dispatcher.AddListener<SlotEvent>(OnAddedSlots);
            }
            prevItemCount = slotObjects.Count;
        }

        private void OnAddedSlots(SlotEvent e)
        {
            switch (e.type)
            {
                case SlotEventType.Add:
                    // An inactive object defers the rebuild to OnEnable through IsDirty.
                    if (gameObject.activeInHierarchy)
                    {
                        UpdateSlots();
                    }
                    else
                    {
                        IsDirty = true;
                    }
                    break;
            }
        }

        private void UpdateSlots()
        {
            var slotIndex = 0;
            // Unlike ItemInit, ShowSlot is not applied here; known indices are refreshed and new
            // ones get a widget.
            foreach (InventorySlot slot in inventoryData.GetData().slots)
            {
                if (!slotObjects.ContainsKey(slotIndex))
                {
                    CreateSlotInstance(slotIndex, slot);
                }
                else
                {
                    slotObjects[slotIndex].GetComponent<GameInventoryItem>().UpdateItem();
                }
                slotIndex++;
            }

            // The old unlocker is destroyed and CreateUnlocker builds one for the next locked
            // slot, attaching OnAddedSlots again if one exists.
            if (inventoryUnlock != null)
            {
                NGUITools.Destroy(inventoryUnlock.gameObject);
            }

            CreateUnlocker();
        }

        protected override void OnEnable()
        {
            // Applies slot additions that arrived while disabled.
            if (IsDirty)
            {
                UpdateSlots();
                IsDirty = false;
            }

            UpdateGridPosition();
            base.OnEnable();
        }

        protected override void ItemInit()
        {
            centeringScroller = InventoryGrid.GetComponent<UICenterOnChild>();
            centeringScroller.onFinished += OnCentered;

            //find any items already existing
            FindGameInventoryItems(InventoryGrid);

            // slotIndex counts hidden slots too, so slotObjects keys match positions in the
            // inventory's slot list and may have gaps.
            var slotIndex = 0;
            foreach (InventorySlot slot in inventoryData.GetData().slots)
            {
                if (ShowSlot(slot))
                {
                    CreateSlotInstance(slotIndex, slot);
                }
                slotIndex++;
            }
            // Widgets still queued have no slot and are hidden.
            CleanupEmptyItems();

            pageNav.PageCount = GetPageCount();
            pageNav.CurrentPage = currentPage;
            pageNav.Dispatcher.AddListener<PageNavEvent>(OnPageNavEvent);

            UpdateGridPosition();
        }

        private int GetPageCount()
        {
            // Two pages per view, rounded up, at least one; e.g. 5 pages give 3 and 0 pages give
            // 1.
            return Mathf.Max(1, Mathf.CeilToInt(allPages.Count / 2.0f));
        }

        protected override void CreateSlotInstance(int slotIndex, InventorySlot slot)
        {
            // Makes sure the queue holds a widget before Dequeue.
            CreateMoreSlots();
            var go = emptyItemQueue.Dequeue().gameObject;
            go.SetActive(true);
            var comp = go.GetComponent<GameInventoryItem>();
            comp.SetData(slot, inventoryData.GetData());
            UpdateGameInventoryItemParams(comp);

            slotObjects[slotIndex] = go;
        }

        public void UpdateAllInventoryItems()
        {
            GameInventoryItem[] items = InventoryGrid.GetComponentsInChildren<GameInventoryItem>();

            foreach (GameInventoryItem item in items)
            {
                item.UpdateItem();
            }
        }

        protected override void UpdateGameInventoryItemParams(GameInventoryItem comp)
        {
            base.UpdateGameInventoryItemParams(comp);
            comp.allItemsDraggable = true;
            comp.useOnClick = false;
            comp.canUse = canUseItems;
        }

        protected void CreateMoreSlots()
        {
            if (emptyItemQueue.Count == 0)
            {
                // Its widgets join the queue and the page is added to allPages.
                secretPage = NGUITools.AddChild(InventoryGrid, itemGrid);
                FindGameInventoryItems(secretPage);
            }
            pageNav.PageCount = Mathf.Max(1, Mathf.CeilToInt(allPages.Count / 2.0f));
            pageNav.CurrentPage = currentPage;
        }

        protected GameInventoryItem GetSlot()
        {
            return emptyItemQueue.Dequeue();
        }

        protected void FindGameInventoryItems(GameObject go)
        {
            GameInventoryItem[] items = go.GetComponentsInChildren<GameInventoryItem>();

            foreach (var item in items)
            {
                // A widget's page is its third ancestor; each page is recorded once, in the order
                // first met.
                if(!allPages.ContainsValue((item.transform.parent.parent.parent.gameObject)))
                {
                    allPages[allPages.Count] = item.transform.parent.parent.parent.gameObject;
                }
                emptyItemQueue.Enqueue(item);
            }
        }

        protected void CleanupEmptyItems()
        {
            foreach(GameInventoryItem item in emptyItemQueue)
            {
                // Hidden widgets stay queued for later slots.
                item.gameObject.SetActive(false);
            }
        }

        public void OnPageNavEvent(PageNavEvent e)
        {
            // e.Index is a pair index, not a page index.
            currentPage = e.Index;
            UpdateGridPosition();
        }

        private int GetIndex()
        {
            // First page of the current pair.
            return currentPage * 2;
        }

        private void UpdateGridPosition()
        {
            // Icons of the previous pair lose VisibleInGUI before the new pair's icons gain it.
            ReleaseCurrentIcons();

            // When the pair lies past the last page, the view centres on the unlocker if there is
            // one.
            if (allPages.Count > GetIndex())
            {
                centeringScroller.CenterOn(allPages[GetIndex()].transform);
            }
            else if (inventoryUnlock != null)
            {
                centeringScroller.CenterOn(inventoryUnlock.transform);
            }
            LockCurrentIcons();
        }

        private void ReleaseCurrentIcons()
        {
            if (currentIcons != null)
            {
                foreach (ItemIcon icon in currentIcons)
                {
                    icon.VisibleInGUI = false;
                }
            }
        }

        private void LockCurrentIcons()
        {
            GetCurrentItems();

            if (currentIcons != null)
            {
                foreach (ItemIcon icon in currentIcons)
                {
                    icon.VisibleInGUI = true;
                }
            }
        }

        private void GetCurrentItems()
        {
            int index = GetIndex();
            
            // When index is past the last page, currentIcons keeps its previous array.
            if (allPages.Count > index)
            {
                ItemIcon[] icon = allPages[index].GetComponentsInChildren<ItemIcon>(true);
                ItemIcon[] other = null;

                // The second page of a pair is missing when the page count is odd.
                index++;
                if (allPages.Count > index)
                {
                    other = allPages[index].GetComponentsInChildren<ItemIcon>(true);
                }

                if (other != null)
                {
                    currentIcons = new ItemIcon[icon.Length + other.Length];
                    icon.CopyTo(currentIcons, 0);
                    other.CopyTo(currentIcons, icon.Length);
                }
                else
                {
                    currentIcons = icon;
                }
            }
        }

        private void OnCentered()
        {

        }

        protected override bool ShowSlot(InventorySlot slot)
        {
            // With a filter, empty slots are hidden and filled slots show only when their item
            // type matches.
            return showOnly == ITEM_TYPE.DEFAULT ? true : (slot.GetItem() != null ? showOnly == slot.GetItem().itemType : false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clears VisibleInGUI on icons this view still marks.
            ReleaseCurrentIcons();
            

            if (centeringScroller != null)
            {
                centeringScroller.onFinished -= OnCentered;
            }

            if (pageNav != null)
            {
                pageNav.Dispatcher.RemoveListener<PageNavEvent>(OnPageNavEvent);
            }

            if (inventoryData != null)
            {
                inventoryData.GetData().Dispatcher.RemoveListener<SlotEvent>(OnAddedSlots);
            }
        }
    }
}
