/*
 * Turns the item action button into a skill-learning action for skillbook items. Outside a dungeon
 * it opens the library dialog with the selected skillbook. Inside one it shows a popup refusing
 * the action instead.
 */
using UnityEngine;
using Village.UI.LibraryUI;
using Common.ObjectManager;
using Common.Item;
using Common.Util;

namespace Common.UI.Dialogs
{
    public class LearnSkillEnabler : ItemButtonEnabler
    {
        protected override void DoButtonAction()
        {
            OnSkillLearn();
        }

        private void OnSkillLearn()
        {
            // The selected item is cast to SkillbookItem for the dialog; HasValidItemType limits
            // the button to skillbooks.
            if (!InDungeon())
                ObjectManagerHub.Instance.DialogManager.ShowDialog<LibraryData, SkillbookItem>(DIALOG_TYPE.LIBRARY_DIALOG, selectedItem.GetItem() as SkillbookItem, gameObject, string.Empty, false);
            else
                PopUpUtil.ShowPopUp("Skillbook", "You cannot learn spells in a dungeon.");
        }

        protected override bool HasValidItemType()
        {
            return selectedItem.GetItem().itemType == ITEM_TYPE.SKILLBOOK;
        }
    }
}
