using UnityEngine;

using Common.EventManagement;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.Util;

using Village.Alchemist;

namespace Village.UI
{
    /// <summary>
    /// The alchemist's orb mode: while it is enabled, an equipable item chosen in the item grid
    /// goes to the alchemist's screen, and an orb chosen in the other grid (an ORB element) is
    /// the one to use. Upgrading sends the item and the orb to the game server
    /// (EquipableItemUpgrade) for the orb's gold cost; orbs above the alchemist's level are
    /// refused.
    /// </summary>
    public class OrbMode : MonoBehaviour
    {
        public AlchemyViewModel viewModel;
        public UILabel itemName;
        public UILabel costLabel;
        public UIButton upgradeButton;

        protected EquipableItem item;
        protected Common.Item.Item material;

        private void OnEnable()
        {
            Events.Instance.AddListener<SelectedUIEvent>(OnSelected);
            UpdateItemDisplay(item);
        }

        private void OnDisable()
        {
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelected);
        }

        private void OnSelected(SelectedUIEvent e)
        {
            GameInventoryItem slot = e.SelectedGameObject == null ? null : e.SelectedGameObject.GetComponent<GameInventoryItem>();
            if (slot == null || slot.GetItem() == null)
            {
                return;
            }
            if (e.EventType == UI_ELEMENT_TYPE.ORB)
            {
                material = slot.GetItem();
                viewModel.OnSelectedUIElement(e);
                UpdateItemDisplay(item);
            }
            else if (slot.GetItem() is EquipableItem)
            {
                viewModel.SetItem((EquipableItem)slot.GetItem());
            }
        }

        public void UpdateItemDisplay(EquipableItem item)
        {
            this.item = item;
            itemName.text = item == null ? string.Empty : item.GetDisplayName();
            costLabel.text = item == null || material == null ? string.Empty : TextUtil.FormatInteger(GetGoldCost());
            upgradeButton.isEnabled = CanUpgrade();
        }

        /// <summary>
        /// Upgrades the item with the chosen orb (the button's click).
        /// </summary>
        public void Upgrade()
        {
            if (!CanUpgrade())
            {
                return;
            }
            EquipableItemUpgrade upgrade = new EquipableItemUpgrade();
            upgrade.SetItemGuid(item.GetUID());
            upgrade.SetOrb(material);
            upgrade.SetGoldCost(GetGoldCost());
            CreateUtil.Create(upgrade, OnUpgraded, null, gameObject);
        }

        private void OnUpgraded(bool success)
        {
            if (success)
            {
                viewModel.SetItem((EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(item.GetUID()));
            }
        }

        protected virtual bool CanUpgrade()
        {
            OrbDefinition orb = material == null ? null : ObjectManagerHub.Instance.Static.OrbDefinitionInfo.GetBlueprint(material.dataId) as OrbDefinition;
            return item != null && orb != null && orb.quality <= viewModel.AlchemyLvl
                && ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(CURRENCY_IDs.GOLD, GetGoldCost());
        }

        protected virtual int GetGoldCost()
        {
            return ((OrbDefinition)ObjectManagerHub.Instance.Static.OrbDefinitionInfo.GetBlueprint(material.dataId)).GetGoldCost(item.GetCraftedData());
        }
    }
}
