/*
 * Provides gem socket helpers and inventory slot state for equipable items. GemUtil reads an
 * item's gem IDs, where -1 marks an empty socket, looks up gem blueprints and effects through the
 * static item factory, and shows or hides a grid of gem icons to match the sockets. InventorySlot
 * resolves its item lazily from an id or UID key, keeps an obscured count and a lock flag, and
 * serializes itself to JSON.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Item;
using Common.ObjectManager;

namespace Common.Item
{
	public class GemUtil
	{
		#region CHECKING_UTIL
		private static bool IsGem(int id){
			ItemBlueprint blueprint = GetBlueprint(id);
			return blueprint.type == ITEM_TYPE.GEM;
		}

		public static bool HasGemSockets(EquipableItem e){
			int[] gemID = e.GetGemIDs();
			return gemID.Length > 0;
		}

		public static bool IsGemSlotValid(EquipableItem e, int index){
			return index >= 0 && index < e.GetGemIDs().Length;
		}

		public static ItemEffect GetItemEffect(int id){
			if(IsGem(id)){
				return ((GemBlueprint)ObjectManagerHub.Instance.Static.GemInfo.GetBlueprint(id)).GetItemEffect();
			} else {
				// Non-gem ids throw instead of yielding a default effect, so callers must pass gem
				// ids.
				throw new InvalidOperationException("Tried to fetch value of non gem");
			}
		}

		private static ItemBlueprint GetBlueprint(int id){
			return(ItemBlueprint)ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(id);
		}
		#endregion

		#region UI_UTIL

		/// <summary>
		/// A null item hides every icon but leaves the grid as it was; a non-equipable item hides
		/// the grid only. With 2 sockets and 4 icons, icons 0 and 1 are filled and shown and icons
		/// 2 and 3 are hidden.
		/// </summary>
		public static void RefreshGemIcons(UIGrid gemGrid, Common.UI.Elements.GemIcon[] gemIcons, Item item){
			if(item != null){
				if(item.itemType == ITEM_TYPE.EQUIPABLE){
					EquipableItem e = (EquipableItem)item;
					int[] gemIDs = e.GetGemIDs();
					bool isDisplayed = gemIDs.Length > 0;
					gemGrid.gameObject.SetActive(isDisplayed);
					int i = 0;
					if(isDisplayed){
						foreach(Common.UI.Elements.GemIcon gemIcon in gemIcons){
							if(gemIDs.Length > i){
								gemIcon.SetItem(gemIDs[i] != -1 ? (Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(gemIDs[i]) : ItemDb.EmptyItem);
							}
							gemIcon.gameObject.SetActive((gemIDs.Length > i));
							i++;
						}
						gemGrid.Reposition();
					}
				} else {
					gemGrid.gameObject.SetActive(false);
				}
			} else {
				foreach(Common.UI.Elements.GemIcon gemIcon in gemIcons){
					gemIcon.gameObject.SetActive(false);
				}
			}
		}

		#endregion

		#region DATA_HELPERS
		/// <summary>
		/// Counts sockets until the first -1; [5,7,-1] gives 2, while [5,7] or [] gives -1.
		/// </summary>
		public static int GetFilledGemCount(EquipableItem e){
			int i = 0;
			foreach(int g in e.GetGemIDs()){
				if(g == -1){
					return i;
				} else {
					i++;
				}
			}
			return -1;
		}
		#endregion
	}

	[Serializable]
	public class InventorySlotUnlock {
		public int slots_unlocked;
		public int additional_slots;
		public int price;
	}

	public class InventorySlot{
		private Item item;
		private bool isLocked = false;
		public ObscuredInt storedCount = -1;
		public int itemId = -1;
		public string itemKey = string.Empty;

		#region METHODS
		public void SetItem(Item item, bool forceIsFake = false){
			this.item = item;
			// Calling SetItem without the flag also clears any existing lock.
			SetLocked(forceIsFake);
		}

		/// <summary>
		/// An id takes precedence for the first lookup, but a non-empty itemKey always refetches by
		/// UID and replaces the cached item.
		/// </summary>
		public Item GetItem(){
			if(item == null){
				if(itemId >= 0){
					item = (Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemId);
				} else if(!string.IsNullOrEmpty(itemKey)){
					item = ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(itemKey);
				}
			}
			if(!string.IsNullOrEmpty(itemKey)){
				item = ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(itemKey);
			}
			return item;
		}

		public bool IsEmpty(){
			return storedCount <= 0 || itemId < 0;
		}

		public float GetDurabilityRatio(){
			return IsEmpty() ? 0 : GetItem().GetDurabilityRatio();
		}

		public JObject ToJson(){
			JObject jo = new JObject();
			// This checks the cached field, so a slot whose item was never resolved writes amount
			// and id even for equipables.
			if(item != null && item.itemType == ITEM_TYPE.EQUIPABLE){
				jo.Add("weaponTypeShort", ((EquipableItem)GetItem()).GetUID());
				return jo;
			}
			jo.Add("amount", ObscuredInt.Decrypt(storedCount.GetEncrypted()));
			jo.Add("id", itemId);
			return jo;
		}

		public bool IsLocked(){
			// An empty slot never reports locked, whatever the flag holds.
			return !IsEmpty() && isLocked;
		}

		public void SetLocked(bool fake){
			isLocked = fake;
		}
		#endregion
	}
}
