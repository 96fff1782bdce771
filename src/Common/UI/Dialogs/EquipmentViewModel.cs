/*
 * Builds the equipment grid when the component starts and keeps it showing the active hero's worn
 * items. Start places one receiver object for each non-flag SlotOrder index and names it after its
 * slot. Later refreshes find those objects by that name, so the names tie the grid to the hero's
 * equipped-item array. Equip, unequip and hero-change events trigger a refresh until OnDestroy
 * unsubscribes.
 */
using System.Collections.Generic;

using Common.Hero;
using Common.Item;
using Common.EventManagement;
using UnityEngine;
using Game.Audio;


namespace Common.UI.Dialogs
{
    public partial class EquipmentViewModel : MonoBehaviour
    {

        /// <summary>
        /// Keyed by slot name and filled only for cells that carry an ItemReceiver.
        /// </summary>
        public Dictionary<string, ItemReference> _itemRefs = new Dictionary<string, ItemReference>();
        /// <summary>
        /// Holds every slot object that UpdateItemReference has handed an item to, keyed by object
        /// name.
        /// </summary>
        public Dictionary<string, Transform> _usedSlots = new Dictionary<string, Transform>();

        public GameObject ItemGrid;
        public GameObject ItemReceiverPrefab;

        private void Start()
        {
            Events.Instance.AddListener<HeroEvent>(OnHeroEquipEvent);
            Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);

            int i = 0;
            foreach (ITEM_SLOT slot in EquipmentUITools.SlotOrder)
            {

                if (EquipmentUITools.GetPrefabType(i) != EquipmentUITools.PREFAB_TYPE.FLAG)
                {
                    GameObject item = NGUITools.AddChild(ItemGrid, ItemReceiverPrefab);

                    Vector2 pos = EquipmentUITools.GetGridPosition(i);
                    // Cells are 88 units apart, and rows run downward because y is negated. For
                    // example, index 4 maps to grid (1, 1) and lands at (88, -88).
                    item.transform.localPosition = new Vector3(pos.x * 88, -1 * (pos.y * 88), item.transform.localPosition.z);
                    // UpdateItemReference searches for exactly this name, so it must stay
                    // slot.ToString().
                    item.name = slot.ToString();

                    ItemReceiver itemReceiver = item.GetComponent<ItemReceiver>();
                    if (itemReceiver != null)
                    {
                        itemReceiver.slot = slot;
                        itemReceiver.index = i;
                        _itemRefs[item.name] = item.GetComponent<ItemReference>();
                        _itemRefs[item.name].UpdateItem();
                    }
                }

                i++;
            }

            UpdateItemReferences();
        }

        protected void UpdateItemReference(string name, EquipableItem item)
        {
            // Find looks only at direct children of ItemGrid. An unknown name leaves both the grid
            // and _usedSlots unchanged.
            Transform reference = ItemGrid.transform.Find(name);
            if (reference != null)
            {
                reference.GetComponent<ItemReference>().SetItem(item);
                _usedSlots[reference.name] = reference;
            }
        }


        private void OnHeroEquipEvent(HeroEvent e)
        {
            // Other hero event types are ignored. The sound is chosen from the event type after
            // the refresh.
            if (e.EventType == HERO_EVENT_TYPE.EQUIP || e.EventType == HERO_EVENT_TYPE.UNEQUIP)
            {
                UpdateItemReferences();

                ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound((e.EventType == HERO_EVENT_TYPE.EQUIP ? Game.Audio.SoundEffectType.UIEquipItem : Game.Audio.SoundEffectType.UIUnequipItem), this.transform.position, Game.Audio.SoundChannelType.UI);
            }
           
        }

        /// <summary>
        /// Shows what the active hero wears, each item in the slot object named after its slot.
        /// </summary>
        private void UpdateItemReferences()
        {
            EquipableItem[] items = ObjectManager.ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetEquippedItems();
            // Each array index i is read as an ITEM_SLOT value, so the hero's array must follow
            // the enum order. Indices whose name has no grid object are skipped by
            // UpdateItemReference.
            for (int i = 0; i < items.Length; i++)
            {
                UpdateItemReference(((ITEM_SLOT)i).ToString(), items[i]);
            }
        }

        private void OnHeroChanged(HeroChangedEvent e)
        {
            UpdateItemReferences();
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the event hub from calling back into this destroyed component.
            Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
            Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
        }
    }



}
