/*
 * Lays out inventory slots in a scroll view with a fixed number of columns. Set optionally sorts
 * the slots by durability and deals them round-robin into one list per column. It can pad column 0
 * with null entries for locked slots, and it sizes the view by the length of that first column. As
 * rows scroll into view, ConfigureGameObject fills each row's item widgets from the column lists
 * and highlights the selected cell. Selection events record the clicked item's column and row, so
 * the highlight can be reapplied. The widgets of each row object are looked up once and then
 * reused from a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common.EventManagement;
using Common.Item;
using Common.UI.Elements;

namespace Common.UI.Dialogs
{
    public class ItemScrollView : WrapperScrollView
    {
        /// <summary>
        /// Caches the item widgets found under each row object, so repeated configuration skips the
        /// child search.
        /// </summary>
        protected Dictionary<GameObject, GameInventoryItem[]> cachedInventoryItems = new Dictionary<GameObject, GameInventoryItem[]>();
        public bool sort;
        public bool descending = true;
        public bool clearLastSelectionOnSet;
        /// <summary>
        /// One list per column. Row r of column c is colBuckets[c][r], and shorter columns have no
        /// entry for their last row.
        /// </summary>
        public List<InventorySlot>[] colBuckets;
        public bool showLockedSlots;

        private Inventory inventory;

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
            GameInventoryItem info = e.SelectedGameObject.GetComponent<GameInventoryItem>();

            // Selections of objects without a GameInventoryItem leave the current selection
            // unchanged.
            if (Equals(info, default(GameInventoryItem)))
                return;

            selectedCol = info.GetCol();
            selectedRow = info.GetRow();
        }

        /// <summary>
        /// Rebuilds the column lists from the given slots and resizes the view. The inventory is
        /// kept for ConfigureGameObject to pass to each item widget.
        /// </summary>
        public void Set(List<InventorySlot> slots, Inventory inventory, InventorySlotUnlock unlockData = null)
        {
            this.inventory = inventory;

            // Sort the slots if desired
            var sorted = SortSlots(slots);

            // Fill out the bucket
            colBuckets = new List<InventorySlot>[cols];
            for (var i = 0; i < colBuckets.Length; i++)
                colBuckets[i] = new List<InventorySlot>();
            // Deals slots round-robin: with 3 columns and 7 slots, column 0 gets slots 0, 3 and 6,
            // column 1 gets 1 and 4, and column 2 gets 2 and 5.
            for (var i = 0; i < sorted.Count; i++)
                colBuckets[i % colBuckets.Length].Add(sorted[i]);

            // Fill out the locked slots at the end
            if (showLockedSlots && unlockData != null && colBuckets.Length > 0 && cols > 0)
                for (int i = unlockData.additional_slots; i > 0; i -= cols)
                    colBuckets[0].Add(null);

            // Force a reset because the old selection may not exist on the new data
            if (clearLastSelectionOnSet)
            {
                selectedCol = -1;
                selectedRow = -1;
            }
            // Column 0 is never shorter than any other column, so its length is the number of rows
            // the view needs.
            SetupSize(colBuckets[0].Count);
        }

        public void Set(List<Item.Item> slots, Inventory inventory = null, InventorySlotUnlock unlockData = null)
        {
            var genericInventory = GenerateGenericInventory(slots);
            List<InventorySlot> list = genericInventory.slots;

            // A plain item list gets a generic inventory built from it. Unlock data is requested
            // only when a real inventory is supplied.
            Set(list, inventory == null ? genericInventory : inventory, inventory == null ? null : inventory.NextSlotToUnlock());
        }

        private List<InventorySlot> SortSlots(List<InventorySlot> slots)
        {
            var sortedList = slots;
            if (sort)
            {
                // Sorting yields a new list ordered by durability ratio. Without sort, the
                // caller's list is used as is.
                if (descending)
                    sortedList = slots.OrderByDescending(slot => slot.GetDurabilityRatio()).ToList();
                else
                    sortedList = slots.OrderBy(slot => slot.GetDurabilityRatio()).ToList();
            }

            return sortedList;
        }

        private Inventory GenerateGenericInventory(List<Item.Item> slots)
        {
            // The capacity equals the item count, and each item is added with a count of 1.
            Inventory generic = new Inventory(InventoryType.GENERIC, slots.Count);
            foreach (Item.Item item in slots)
                generic.AddItem(item, 1, true);
            return generic;
        }

        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            if (colBuckets != null)
            {
                GameInventoryItem[] gameInventoryItems = GetCachedGameInventoryItems(go);
                int cdx = 0; // Column data index
                foreach (GameInventoryItem gameInventoryItem in gameInventoryItems)
                {
                    // Rows past the end of a shorter column get null data, which leaves that cell
                    // empty.
                    gameInventoryItem.SetData(colBuckets[cdx].Count > index ? colBuckets[cdx][index] : null, inventory);
                    gameInventoryItem.SetRow(realIndex);
                    gameInventoryItem.SetCol(cdx);
                    // Highlighting uses realIndex, the same row number stored on the widget, so it
                    // lines up with the row recorded by ProcessSelectedUIElement.
                    cachedElements[cdx].IsHighlighted(selectedCol == cdx && selectedRow == realIndex);
                    cdx++;
                }
            }
        }

        private GameInventoryItem[] GetCachedGameInventoryItems(GameObject go)
        {
            GameInventoryItem[] items = default(GameInventoryItem[]);
            if (!cachedInventoryItems.TryGetValue(go, out items))
            {
                // The search includes inactive children, so hidden widgets are still counted and
                // keep their column positions.
                items = go.GetComponentsInChildren<GameInventoryItem>(true);
                cachedInventoryItems[go] = items;
            }

            return items;
        }
    }
}
