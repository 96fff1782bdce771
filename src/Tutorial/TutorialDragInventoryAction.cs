//////////////////////////////////////////////////////////
// TutorialDragInventoryAction.cs
// Created by Assembly\Create from TutorialAction on Fri Jun 22 21:39:53 PDT 2012
// In the Editor do not overwrite this file!
//
//////////////////////////////////////////////////////////

using System.Linq;
using UnityEngine;

using Common.EventManagement;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.Tracking;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI;

namespace Tutorial
{
    /// <summary>
    /// Guides the player to move the equipable item whose recipe blueprint id equals blueprintId
    /// from the inventory onto an equip target. A hint pointer runs from the item's icon to the
    /// target. The step ends when the hero overview dialog is destroyed, and it records success
    /// only if the item is equipped by then.
    /// </summary>
    public class TutorialDragInventoryAction : TutorialAction
    {
        public GameObject hintPointer;
        /// <summary>
        /// Searched for GameInventoryItem children whose item matches blueprintId; the first match
        /// becomes the start point of the hint pointer.
        /// </summary>
        public GameObject searchParent;
        /// <summary>
        /// Its child named equipTargetName is looked up on each activation and becomes the tween
        /// end point.
        /// </summary>
        public GameObject equipTargetParent;
        /// <summary>
        /// Shown once the matching item is equipped, and hidden on unequip, deactivation,
        /// destruction and dialog close.
        /// </summary>
        public GameObject exitHintPointer;

        /// <summary>
        /// Fetched on activation and used again on deactivation to remove the item listener, so
        /// activation has to come before deactivation.
        /// </summary>
        private Inventory inventory;
        /// <summary>
        /// Transform.Find returns null when no child has that name, and that null would then be
        /// passed to the tweener as its end point.
        /// </summary>
        private Transform equipTarget;
        public TutorialValueSet valueSet;
        public TweenTransform tweener;
        public Animator animator;
        public ActionKey[] onSuccessDeactivate;
        public ActionKey[] onSuccessActivate;

        /// <summary>
        /// GetBluePrintId also returns -1 for null and non-equipable items, so those compare equal
        /// while this keeps its default.
        /// </summary>
        public int blueprintId = -1;
        public string equipTargetName = "Equip Target";

        /// <summary>
        /// Activation subscribes to hero, inventory item and dialog events, and resets the pointer
        /// animation. The animator is enabled only long enough to set its trigger, then left
        /// disabled until ApplyPointerSettings enables it again.
        /// </summary>
        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active)
            {
                Events.Instance.AddListener<HeroEvent>(OnHeroEquipEvent);
                inventory = ObjectManagerHub.Instance.InventoryManager.GetInventory();
                inventory.Dispatcher.AddListener<ItemEvent>(OnItemEvent);
                equipTarget = equipTargetParent.transform.Find(equipTargetName);
                ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
                // The first search for the item's UI element runs after a one second delay through
                // Invoker. OnItemEvent can run the same search earlier, when the item lands in a
                // new slot.
                Invoker.Invoke(FindItemUIElement, 1f);
                animator.enabled = true;
                animator.SetTrigger("MoveSpells");
                animator.enabled = false;
                tweener.ResetToBeginning();
            }
            else
            {
                Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
                inventory.Dispatcher.RemoveListener<ItemEvent>(OnItemEvent);
                // Both checks let teardown go ahead when the dialog manager or its dispatcher is
                // already gone.
                if (ObjectManagerHub.Instance.DialogManager != null)
                {
                    if (ObjectManagerHub.Instance.DialogManager.Dispatcher != null)
                    {
                        ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
                    }
                }
                animator.SetTrigger("MoveSpells");
                animator.enabled = false;
                tweener.ResetToBeginning();
                exitHintPointer.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true at the first item of the active hero's equipped items whose blueprint id
        /// matches. It returns false when none matches or the hero has nothing equipped.
        /// </summary>
        private bool ItemIsEquipped()
        {
            foreach (EquipableItem item in ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetEquippedItems())
            {
                int id = GetBluePrintId(item);
                if (id == blueprintId) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Only ADD_TO_NEW_SLOT is handled. e.index indexes inventory.slots, and a match re-runs
        /// the search so the pointer follows the item to its new slot.
        /// </summary>
        private void OnItemEvent(ItemEvent e)
        {
            if (e.type == ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT)
            {
                InventorySlot s = inventory.slots[e.index];
                if (GetBluePrintId(s.GetItem()) == blueprintId)
                {
                    FindItemUIElement();
                }
            }
        }

        /// <summary>
        /// Yields -1 for null and for any item that is not an EquipableItem. Otherwise it yields
        /// the id of the item's recipe blueprint.
        /// </summary>
        private int GetBluePrintId(Item i)
        {
            if (i == null) { return -1; }
            
            EquipableItem e = i as EquipableItem;
            if(e != null) { return e.ItemRecipeBlueprint().id; }
            return -1;

        }

        /// <summary>
        /// Only events for the matching item are handled. For example, UNEQUIP sets unEquip to
        /// true, which shows hintPointer and hides exitHintPointer; EQUIP does the reverse.
        /// </summary>
        private void OnHeroEquipEvent(HeroEvent e)
        {
            if (GetBluePrintId(e.item) == blueprintId)
            {
                if (e.EventType == HERO_EVENT_TYPE.EQUIP || e.EventType == HERO_EVENT_TYPE.UNEQUIP)
                {
                    bool unEquip = (e.EventType == HERO_EVENT_TYPE.UNEQUIP);
                    hintPointer.SetActive(unEquip);
                    exitHintPointer.SetActive(!unEquip);
                }                
            }
        }

        /// <summary>
        /// Searches in two stages. It first checks that an inventory slot holds a matching
        /// equipable item, then looks under searchParent for a UI element with the same blueprint
        /// id. At the first UI match it hides both pointers, aims the hint at that element and
        /// returns. If the data matches but no UI element does, the outer loop moves on to the next
        /// slots.
        /// </summary>
        private void FindItemUIElement()
        {           
            foreach (InventorySlot slot in inventory.slots)
            {
                Item slotItem = slot.GetItem();
                if(slotItem != null)
                {
                    if (slotItem.itemType == ITEM_TYPE.EQUIPABLE)
                    {
                        int id = GetBluePrintId(slotItem);
                        if (id == blueprintId)
                        {
                            GameInventoryItem[] items = searchParent.GetComponentsInChildren<GameInventoryItem>();
                            foreach (GameInventoryItem item in items)
                            {
                                Item equipable = item.GetItem();
                                if (equipable != null && equipable.itemType == ITEM_TYPE.EQUIPABLE)
                                {
                                    int itemId = GetBluePrintId(equipable);
                                    if (itemId == blueprintId)
                                    {
                                        hintPointer.SetActive(false);
                                        exitHintPointer.SetActive(false);
                                        ApplyPointerSettings(item);
                                        return;
                                    }                                
                                }
                            }
                        }
                    }                
                }
            }
            // Reached when no UI element matched. The hint stays hidden, and the exit pointer is
            // shown only if the hero already wears the item.
            hintPointer.SetActive(false);
            
            if(ItemIsEquipped())
            {
                exitHintPointer.SetActive(true);
            }
        }

        /// <summary>
        /// Places the hint pointer at the world position of the item icon. The tweener then runs
        /// from the pointer's transform to equipTarget, and the animator is re-enabled so the
        /// motion plays.
        /// </summary>
        private void ApplyPointerSettings(GameInventoryItem iItem)
        {
            tweener.ResetToBeginning();
            animator.SetTrigger("MoveSpells");
            animator.enabled = true;
            hintPointer.SetActive(true);
            hintPointer.transform.position = iItem.itemIcon.transform.position;
            tweener.transform.localPosition = Vector3.zero;
            tweener.from = hintPointer.transform;
            tweener.to = equipTarget;
            tweener.transform.localPosition = Vector3.zero;
        }

        void OnDestroy()
        {
            exitHintPointer.SetActive(false);
        }

        /// <summary>
        /// Leaves the animator enabled when the component is disabled. Deactivation through
        /// SetActive(false) instead leaves it disabled.
        /// </summary>
        void OnDisable()
        {
            animator.enabled = true;
        }

        /// <summary>
        /// Reacts only to destruction of the hero overview dialog. Values and keys are changed only
        /// if the item is equipped. This action's own key is removed in either case, so closing the
        /// dialog without equipping still ends the step, just without the success effects.
        /// </summary>
        private void OnDialogEvent(DialogEvent e)
        {
            if (e.GetDialogType() == DIALOG_TYPE.HERO_OVERVIEW_DIALOG)
            {
                if (e.EventType == Common.EventManagement.DialogEventType.Destroyed)
                {
                    //Check if item is equipped
                    if (ItemIsEquipped())
                    {
                        ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
                        foreach (ActionKey ak in onSuccessDeactivate)
                        {
                            ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ak);
                        }
                        foreach (ActionKey ak in onSuccessActivate)
                        {
                            ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ak);
                        }
                    }
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                    exitHintPointer.SetActive(false);
                }
            }
        }
    }
}
