/*
 * Completes a crafting tutorial step when an item is crafted. It records values, removes key and
 * onCraftingDeactivate, then activates onCraftingAction.
 */
using System;
using System.Collections.Generic;
using Common.UI;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;
using Common.UI.NGUI;





namespace Tutorial
{
    public class TutorialCraftAction : TutorialAction
    {
        public List<EQUIPABLE_ITEM_TYPE> itemTypesToCraft;
        public ActionKey onCraftingDeactivate;
        public ActionKey onCraftingAction;
        public TutorialValueSet[] onCraftingSets;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if(active)
                Events.Instance.AddListener<ItemCraftedEvent>(OnItemCraftedEvent);
            else
                Events.Instance.RemoveListener<ItemCraftedEvent>(OnItemCraftedEvent);
        }

        private void OnItemCraftedEvent(ItemCraftedEvent e)
        {
            // An empty list accepts any crafted item; otherwise the crafted equipable type must be
            // in it. For example, with the list holding one type, crafting any other type changes
            // nothing.
            if(itemTypesToCraft.Count == 0 || itemTypesToCraft.Contains(e.equipableType))
            {
                foreach(TutorialValueSet v in onCraftingSets)
                    ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(v);

                // Both removals happen before the follow-up key is added, in this fixed order, on
                // every matching craft while the action is active.
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(onCraftingDeactivate);
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(onCraftingAction);
            }
        }
    }
}
