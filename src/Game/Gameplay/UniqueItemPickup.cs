/*
 * Shows a unique equipable item as a rotating pickup and hands it to the player when it is
 * collected. SetItem stores the item's guid and places a model under itemMesh, chosen from
 * modelRefs by the item's rarity. CopyMaterialValues repeats that on another pickup. The class
 * declares that pickup needs inventory space, which FitsInventory reports. AddToUI runs the base
 * behaviour only after confirming the item reached the run's loot or the inventory. It then
 * dispatches a PickupEvent and warns the player if no inventory slot holds the guid.
 */
using Common;
using Common.EventManagement;
using Common.Item;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Util;
using Game.Core;
using Game.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
	public class UniqueItemPickup : Pickup 
	{
		#region Member
		/// <summary>
		/// Pairs a quality with the model prefab shown for items of that quality.
		/// </summary>
		[System.Serializable]
		public struct ModelRef
		{
			public ITEM_QUALITY quality;
			public GameObject prefab;
		}
        

		public List<ModelRef> modelRefs = new List<ModelRef>();
		private string itemGuid;
        #endregion Member

        #region Methods
        public void SetItem(string guid)
		{
			itemGuid = guid;
			
			// find the correct material for the items quality
            EquipableItem item = (EquipableItem)Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(guid);
			ITEM_QUALITY quality = item.Rarity;

			GameObject selectedPrefab = null;
			// The first entry with a matching quality wins, and any later duplicates are ignored.
			foreach (ModelRef mr in modelRefs)
			{
				if (mr.quality == quality)
				{
					selectedPrefab = mr.prefab;
					break;
                }
			}


            // The fallback indexes the last entry, so modelRefs must hold at least one entry
            // whenever no quality matches.
            if (selectedPrefab == null)
            {
                // set last one as default
                selectedPrefab = modelRefs[modelRefs.Count - 1].prefab;
                Debug.LogWarning("could not find a prefab for item with quality " + quality);
            }
			GameObject go = (GameObject)GameObject.Instantiate(selectedPrefab);
			// Parenting under itemMesh lets the rotation in Update spin the spawned model.
			go.transform.parent = itemMesh;
			GameObjectUtil.InitializeObject(go);
		}
        public override void CopyMaterialValues(GameObject go)
        {
            // The target object must carry a UniqueItemPickup, because the guid is applied through
            // its SetItem.
            go.GetComponent<UniqueItemPickup>().SetItem(itemGuid);
        }


        /// <summary>
        /// checks if the Item fits in the inventory
        /// </summary>
        /// <returns><c>true</c> if the item fits in the inventory; otherwise, <c>false</c>.</returns>
        protected override bool FitsInventory()
        {
            Inventory i = Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory();
            // A missing inventory counts as not fitting.
            if(i != null)
            {
                if (i.hasEnoughInventorySpace())
                {
                    return true;
                }
            }
            return false;
        }

        protected override string CantFitInventoryMessage()
        {
            return Common.Util.LocaUtil.GetText("CantFitInventory");
        }
        protected override bool OnlyPickUpIfFitsInventory()
        {
            return true;
        }

        private bool AddUniqueItemToInventory()
		{
			// In a dungeon or arena, success means the run's collected loot holds the item.
			if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasActivity())
			{
				return Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mLootManager.GetCollectedLoot().GetLootNames().Contains(itemGuid);
			}
			// Outside a run, the item is only added when ShouldCleanupTutorial is true. Every
			// other case logs a warning and fails.
			if (Tutorial.TutorialManager.ShouldCleanupTutorial())
			{
				return Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().AddItem(Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(itemGuid), 1, true);
			}
			LogAddToInventoryWarning();
			return false;
		}
		protected override void AddToUI()
		{
			if (AddUniqueItemToInventory())
			{
				base.AddToUI();

				Events.Instance.Dispatch(new PickupEvent(itemGuid));
				// Success does not guarantee a slot, because the activity branch only checks the
				// collected loot. When no slot holds the guid, the player gets the can't-fit
				// message.
				InventorySlot invSlot = Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().slots.Find(s => s.itemKey == itemGuid);
				if (invSlot == null)
				{
					SendMessageToPlayer(CantFitInventoryMessage());

				}

			}
		}
		public override void OnCollectedTriggered()
		{
            // Without the hub there is nothing to show the item on, so the method exits.
            if (Common.ObjectManager.ObjectManagerHub.Instance == null)
                return;
          
            Debug.Log("PICKED UP " + itemGuid);

            // show the item
            Transform activeT = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetPosition(UIPositions.Positions.INVENTORY);
			// Assumes the transform at the inventory position has an InventoryButton.
			InventoryButton invButton = activeT.GetComponent<InventoryButton>();
			invButton.ShowItem(Common.ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(itemGuid));
		}
		protected override void Update()
		{
			// Spins the model around the world up axis through the pickup's own position, at
			// rotationSpeed degrees per second, before the base update runs.
			itemMesh.RotateAround(cachedTransform.position, Vector3.up, Time.deltaTime * rotationSpeed);
			base.Update();
		}
		#endregion Methods
	}
}
