/*
 * A tutorial step that sets a hint text and a pointer from free space in the village storage and
 * the backpack, and from whether an item is displayed. While active it listens to item events on
 * both containers and to the stash view's display event. Each relevant change re-runs Validate,
 * which picks one of four hint states. BeforeUnregister removes this action's key.
 */
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using UnityEngine;
using Village.UI;
using Common.UI.Dialogs;

namespace Tutorial
{
    public class PutItemToStashBehaviour : TutorialAction
    {
		public StashViewModel stashViewModel;
        public HintPointer manualPointer;
		public UIWidget hintPointerButton;
		public UIWidget exitPointer;
		/// <summary>The hint's speech bubble, which tells the player what to do next.</summary>
		public SpeechBubbleController HintText;

        Item currentItem;

		protected override void SetActive(bool active)
		{
			base.SetActive(active);

			if (active)
			{
				ObjectManagerHub.Instance.InventoryManager.GetVillageStorage().Dispatcher.AddListener<ItemEvent>(OnStashEvent);
				ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent>(OnStashEvent);
                stashViewModel.OnSetModelDisplayEvent += OnModelDisplayChanged;

				Validate();
			}
			else
			{
				ObjectManagerHub.Instance.InventoryManager.GetVillageStorage().Dispatcher.RemoveListener<ItemEvent>(OnStashEvent);
				ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.RemoveListener<ItemEvent>(OnStashEvent);
				stashViewModel.OnSetModelDisplayEvent -= OnModelDisplayChanged;
			}
		}

		void OnModelDisplayChanged(Item item)
		{
			// The displayed item is kept so Validate can point at the selection button when both
			// containers are full.
			this.currentItem = item;
			Validate();
		}

		void OnStashEvent(ItemEvent e)
		{
			// Only slot removals cause re-validation; other item event types are ignored.
			if(e.type == ITEM_EVENT_TYPE.REMOVE_SLOT)
			{
				Validate();
			}
		}

		bool HasStashFreeSlots()
        {
            return ObjectManagerHub.Instance.InventoryManager.GetVillageStorage().GetOpenSpaces() > 0;
            
        }

        bool HasBackpackFreeSlots()
        {
            return ObjectManagerHub.Instance.InventoryManager.GetInventory().GetOpenSpaces() > 0;
        }

		protected override void BeforeUnregister()
		{
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
		}

		void Validate()
        {
            // One of the branches below always overwrites this starting value.
            string hint = "TIPsDontTouch";

            // Backpack space is checked first, then stash space, then a displayed item. Example:
            // with the backpack full and one open stash space, the pointer is hidden and the
            // exit-button hint is shown.
            if (HasBackpackFreeSlots())
            {
                manualPointer.gameObject.SetActive(true);
				manualPointer.SetTarget(exitPointer.transform);

				hint = "tipsMovetoBackpack";
            }
            else if (HasStashFreeSlots())
            {
				manualPointer.gameObject.SetActive(false);

                hint = "TIPsPressExitButton";
            }
			else if (currentItem != null)
			{
				manualPointer.gameObject.SetActive(true);

				manualPointer.SetTarget(hintPointerButton.transform);

				hint = "tipsExitAfterSel";
			}
            else
            {
				manualPointer.gameObject.SetActive(false);

                hint = "tipsExitAfterSel";
            }


            // The bubble is cleared first so hints from earlier validations do not pile up.
            HintText.Clear();
            HintText.AddIdString(hint, float.MaxValue, 0f);
        }
		
	}
}
