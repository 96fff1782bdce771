using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using UnityEngine;
using Village.UI;
using Common.UI.Dialogs;

namespace Tutorial
{
    /// <summary>
    /// Tutorial step for moving items between stash and backpack. The hint and pointer follow the
    /// free slots and the currently displayed item.
    /// </summary>
    public class PutItemToStashBehaviour : TutorialAction
    {
		public StashViewModel stashViewModel;
        public HintPointer manualPointer;
		public UIWidget hintPointerButton;
		public UIWidget exitPointer;

        Item currentItem;

		protected override void SetActive(bool active)
		{
			base.SetActive(active);

			if (active)
			{
				ObjectManagerHub.Instance.StashManager.Stash().Dispatcher.AddListener<ItemEvent>(OnStashEvent);
				ObjectManagerHub.Instance.StashManager.Backpack().Dispatcher.AddListener<ItemEvent>(OnStashEvent);
                stashViewModel.ItemModelDisplay += OnModelDisplayChanged;

				Validate();
			}
			else
			{
				ObjectManagerHub.Instance.StashManager.Stash().Dispatcher.RemoveListener<ItemEvent>(OnStashEvent);
				ObjectManagerHub.Instance.StashManager.Backpack().Dispatcher.RemoveListener<ItemEvent>(OnStashEvent);
				stashViewModel.ItemModelDisplay -= OnModelDisplayChanged;
			}
		}

		void OnModelDisplayChanged(Item item)
		{
			this.currentItem = item;
			Validate();
		}

		void OnStashEvent(ItemEvent e)
		{
			// Only slot removals change which hint applies.
			if(e.Type == ITEM_EVENT_TYPE.REMOVE_SLOT)
			{
				Validate();
			}
		}

		bool HasStashFreeSlots()
        {
            return ObjectManagerHub.Instance.StashManager.Stash().HasFreeSlot();
            
        }

        bool HasBackpackFreeSlots()
        {
            return ObjectManagerHub.Instance.StashManager.Backpack().HasFreeSlot();
        }

		protected override void BeforeUnregister()
		{
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
		}

		/// <summary>
		/// The order of the checks sets precedence. A free backpack slot wins, then a free stash
		/// slot, then a displayed item.
		/// </summary>
		void Validate()
        {
            string hint = "TIPsDontTouch";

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


            // Cleared first so only the latest hint is listed.
            HintText.Clear();
            HintText.AddIdString(hint, float.MaxValue, 0f);
        }
		
	}
}
