/*
 * Runs the convert button for a selected cubelet stack. Conversion to the next star tier needs at
 * least Cubelets.TIER_SHIFTING_FACTOR items, plus both a conversion entry and an item id for star
 * + 1. Outside a dungeon it opens the conversion dialog; inside one it shows an Ok popup instead.
 * A stack that is too small gets the tier popup, and any other failure gets the error popup.
 */
namespace Common.UI.Dialogs
{
    using Common.Item;
    using Common.ObjectManager;
    using Common.Util;
    using UnityEngine;

    public class CubeletConvertEnabler : ItemButtonEnabler
    {
        protected override void DoButtonAction()
        {
            CubeletItem item = selectedItem.GetItem() as CubeletItem;
            bool belowTradeLimit = selectedItem.GetAmount() < Cubelets.TIER_SHIFTING_FACTOR;
            // A negative id from GetCubeletItemId means no item exists for the next star.
            bool convertable = ObjectManagerHub.Instance.Static.CubeletConversions.ContainsId(item.GetStar() + 1) && InventoryManager.GetCubeletItemId(item.BaseCubeletID(), item.GetStar() + 1) >= 0;
            if (!belowTradeLimit && convertable)
            {
                if (InDungeon())
                {
                    string title = "3844";
                    string message = "3879";
                    PopUpUtil.ShowPopUp(title, message, null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
                }
                else
                {
                    ObjectManagerHub.Instance.DialogManager.ShowDialog<CubeletConvertData, CubeletItem>(DIALOG_TYPE.HERO_CUBELET_DIALOG, selectedItem.GetItem() as CubeletItem, base.gameObject, string.Empty, false);
                }
            }
            else if (belowTradeLimit)
            {
                CubeletsUtil.ShowCubeletTierPopup(selectedItem.GetAmount());
            }
            else
            {
                CubeletsUtil.ShowCubeletErrorPopup();
            }
        }

        protected override bool HasValidItemType()
        {
            // Only cubelets below star 7 enable the button.
            return ((selectedItem.GetItem() as CubeletItem) != null) && ((selectedItem.GetItem() as CubeletItem).GetStar() < 7);
        }
    }
}
