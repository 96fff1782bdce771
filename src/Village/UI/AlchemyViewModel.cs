/*
 * Runs the alchemy screen, which has an orb mode and a gem mode chosen by a page switch. On init,
 * every item slot in the player's inventories is split by item type into three inventories, built
 * from the start: index 0 equipables, index 1 orbs, index 2 gems. The right view always shows the
 * equipables. The left view shows orbs or gems, depending on the mode. SetItem passes the chosen
 * equipable to both mode components. An orb selected through OnSelectedUIElement is re-triggered
 * after each mode switch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Util;
using Common.UI.Elements;
using Common.EventManagement;
using Common.UI.Dialogs;
using Common.ObjectManager;

using Village.Buildings;

using Common.Item;
using Common.Hero;
using Common.UI.Manager;

namespace Village.UI
{
    public class AlchemyViewModel : ViewModel
    {
        public NewInventoryViewModel orbsView;
        public NewInventoryViewModel inventoryView;

        public UILabel levelLabel;

        public PageNavBehaviour modeSwitch;
        public UILabel leftInventoryCaption;

		public OrbMode orbMode;
        public GemMode gemMode;

        private AlchemyMode mode;
		private int alchemyLvl;
		
        public EquipableItem equipableItem;

        /// <summary>
        /// Filled once by GetInventories in InitViewModel, and indexed by the fixed order 0
        /// equipables, 1 orbs, 2 gems.
        /// </summary>
        private Inventory[] inventories;
        /// <summary>
        /// Only orb selections are stored here, from OnSelectedUIElement.
        /// </summary>
        private GameObject currentItemSelected;

        public int AlchemyLvl
        {
            get { return this.alchemyLvl; }
        }

		public override void InitViewModel() {

            inventories = GetInventories();

            // The left view starts on the orb inventory. SetMode later swaps it to gems with
            // ReplaceInventory.
            InitInventoryViewModel(orbsView, inventories[1]);
            InitInventoryViewModel(inventoryView, inventories[0]);

            Building building = ObjectManagerHub.Instance.BuildingManager.GetBuilding(BUILDING_IDs.ALCHEMY);
            // The building's current level value is truncated to an int for AlchemyLvl.
            alchemyLvl = (int)building.GetCurrentLevel().value;

            this.levelLabel.text = building.GetUpgradeDescription();

            // One page per AlchemyMode value. The listener is attached before CurrentPage is set,
            // so setting the page below reaches SwitchMode.
            modeSwitch.PageCount = Enum.GetValues(typeof(AlchemyMode)).Length;
            modeSwitch.Dispatcher.AddListener<PageNavEvent>(this.SwitchMode);

            // Page 0 (orbs) is chosen when the orb inventory reports at least one open space, or
            // when the gem inventory reports none. Otherwise the gem page is shown.
            if (inventories[1].slots.Count - inventories[1].GetOpenSpaces() < inventories[1].slots.Count || inventories[2].slots.Count - inventories[2].GetOpenSpaces() == inventories[2].slots.Count)
            {
                modeSwitch.CurrentPage = 0;
            }
            else
            {
                modeSwitch.CurrentPage = 1;
            }
		}

        private void SwitchMode(PageNavEvent e)
        {
            // Index 0 maps to Orb mode, and every other index maps to Gem mode.
            switch (e.Index)
            {
                case 0:
                    SetMode(AlchemyMode.Orb);
                    break;
                default:
                    SetMode(AlchemyMode.Gem);
                    break;
            }
        }

        private void SetMode(AlchemyMode mode)
        {
            this.mode = mode;
            
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(Game.Audio.SoundEffectType.UIButtonClick, Vector3.zero, Game.Audio.SoundChannelType.UI);

            // Exactly one mode component is enabled at a time.
            this.gemMode.enabled = this.mode == AlchemyMode.Gem;
            this.orbMode.enabled = !this.gemMode.enabled;

            this.orbsView.ReplaceInventory(mode == AlchemyMode.Orb ? inventories[1] : inventories[2]);
            this.leftInventoryCaption.text = LocaUtil.GetText(mode == AlchemyMode.Orb ? "ALCHEMY_ORB_INVENTORY" : "ALCHEMY_GEM_INVENTORY");

            // Re-triggers the stored orb selection so it is applied again after the switch.
            if (currentItemSelected != null)
            {
                currentItemSelected.GetComponent<SelectedUIElement>().Trigger(true);
            }
        }

        private Inventory[] GetInventories()
        {
            List<InventorySlot> orbs = new List<InventorySlot>();
            List<InventorySlot> gems = new List<InventorySlot>();
            List<InventorySlot> eqs = new List<InventorySlot>();

            // Slots from every inventory are flattened into one sequence. Item types other than
            // gem, orb and equipable are dropped.
            foreach (InventorySlot slot in UIExtension.GetAllInventories().SelectMany(inventory => inventory.slots))
            {
                // skip empty slots
                if (slot.IsEmpty())
                    continue;

                switch (slot.GetItem().itemType)
                {
                    case ITEM_TYPE.GEM:
                        gems.Add(slot);
                        break;
                    case ITEM_TYPE.ORB:
                        orbs.Add(slot);
                        break;
                    case ITEM_TYPE.EQUIPABLE:
                        eqs.Add(slot);
                        break;
                }
            }
            // hard set size of 12 plus for every 12 overflow add 12 slots (rounded up)
            Inventory eqInv = new Inventory(InventoryType.GENERIC, this.GetInventorySize(eqs.Count));
            Inventory orbInv = new Inventory(InventoryType.GENERIC, this.GetInventorySize(orbs.Count));
            Inventory gemInv = new Inventory(InventoryType.GENERIC, this.GetInventorySize(gems.Count));

            this.FillInventory(eqInv, eqs);
            this.FillInventory(orbInv, orbs);
            this.FillInventory(gemInv, gems);

            return new Inventory[] { eqInv, orbInv, gemInv };
        }

        private int GetInventorySize(int count)
        {
            // Sizes are a multiple of 12, with at least 12 slots. For example, 0 or 12 items give
            // 12 slots, 13 give ceil(13/12)=2, so 12+1*12=24, and 25 give 36.
            return 12 + Math.Max(0, Mathf.CeilToInt((float)count / 12f) - 1) * 12;
        }

        private void FillInventory(Inventory inv, List<InventorySlot> slots)
        {
            foreach (InventorySlot slot in slots)
            {
                // Slots without an item key are added by id with their stored count. Keyed items
                // are added one at a time with count 1.
                if(String.IsNullOrEmpty(slot.itemKey))
                {
                    inv.AddByCategoryAndUpdateCount(slot.itemId, (int)slot.storedCount, false);
                }
                else
                {
                    inv.AddItem(slot.GetItem(), 1, false);
                }
            }
        }

        private void InitInventoryViewModel(NewInventoryViewModel viewModel, Inventory inventory)
        {
            // The data component is attached and filled before InitViewModel runs on the view
            // model.
            InventoryData data = viewModel.gameObject.AddComponent<InventoryData>();
            data.SetData(inventory);
            viewModel.InitViewModel();
        }

		public void SetItem(EquipableItem item){
			this.equipableItem = item;
              
            // A null item leaves the info text as it was, but both modes still receive null.
            if (item != null)
                this.SetInfo(item.GetInfoText());

            this.orbMode.UpdateItemDisplay(item);
            this.gemMode.UpdateItemDisplay(item);
        }

        void OnDestroy()
        {
            // Removes the SwitchMode listener added in InitViewModel.
            this.modeSwitch.Dispatcher.RemoveListener<PageNavEvent>(this.SwitchMode);
        }

        public void OnSelectedUIElement(SelectedUIEvent e)
        {
            if (e.EventType == UI_ELEMENT_TYPE.ORB)
            {
                this.currentItemSelected = e.SelectedGameObject;
            }
        }
    }
}
