using Common.Util;

namespace Common.Store
{
    /// <summary>
    /// The purchase step of the German store: the player confirms the purchase contract
    /// (PURCHASE_AGREEMENT_DIALOG) before the store is asked; Cancel ends the purchase.
    /// </summary>
    public class ContractConfirmDE : StorePurchaseFlow
    {
        public static bool ShouldShow()
        {
            return ToySdk.ToyClient.Country == "DE";
        }

        public override void StartPurchase()
        {
            PopUpUtil.ShowTwoButtonPopUp("contract_confirm_title", "contract_confirm_text", NotifyDone, () => NotifySuccess(), string.Empty, DIALOG_TYPE.PURCHASE_AGREEMENT_DIALOG, PopUpUtil.ButtonType.Confirm, PopUpUtil.ButtonType.Cancel, false, true, null, 0);
        }
    }
}
