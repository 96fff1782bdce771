/*
 * Handles the item button's action for chests. Outside a dungeon it opens the wing chest dialog
 * for the selected chest with server unlock set and then clears the selection. Inside a dungeon it
 * shows an error popup instead. HasValidItemType accepts only CHEST items.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Matrix;
using Common.Item;
using Common.Util;
using Common.ObjectManager;

namespace Common.UI.Dialogs {
    public class ChestUnlockEnabler : ItemButtonEnabler {
        protected override void DoButtonAction() {
            OnChestUnlock();
        }

        /// <summary>
        /// Ons the chest unlock.
        /// </summary>
        private void OnChestUnlock() {
            if (!InDungeon()) {
                WingChestData dialogData = new WingChestData();
                dialogData.PlayerInventory = selectedItem.GetInventory();
                // The cast to Chest matches HasValidItemType, which accepts only CHEST items.
                dialogData.ChestItem = (Chest)selectedItem.GetItem();
                dialogData.IsServerUnlock = true;

                GameObject gameObject = ObjectManagerHub.Instance.DialogManager.ShowDialog<WingChestDataRef, WingChestData>(
                                        DIALOG_TYPE.WING_CHEST_DIALOG, dialogData, base.gameObject, string.Empty, false);

                // Cleared only after the dialog opens; the popup branch keeps the selection.
                selectedItem = null;
            } else {
                GameObject dialog = PopUpUtil.ShowPopUp("WORD_SORRY", "UNLOCK_CHEST_ERROR", null, string.Empty,
                                                        DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok,
                                                        true, true, null, 0);
            }
        }

        /// <summary>
        /// Has valid item type for chest unlock
        /// </summary>
        /// <returns><c>true</c>, if valid item type was hased, <c>false</c> otherwise.</returns>
        protected override bool HasValidItemType() {
            return selectedItem.GetItem().itemType == ITEM_TYPE.CHEST;
        }
    }
}
