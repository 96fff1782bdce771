using Common.Util;

namespace Common.Store
{
    /// <summary>
    /// The purchase step of the Japanese store: the player gives a birth month and year
    /// (AGE_VERIFICATION_DIALOG), which is saved on the game server; a player under the age
    /// limit (ToyUtil.GetDefaultLimit) is refused the purchase.
    /// </summary>
    public class AgeVerificationJP : StorePurchaseFlow
    {
        public override void StartPurchase()
        {
            AgeVerification.CheckAgeReset();
            if (AgeVerification.SetupVerificationDate())
            {
                Check();
            }
            else
            {
                PopUpUtil.ShowAgeVerificationPopUp(OnDateConfirmed, ToyUtil.GetDefaultLimit().ToString());
            }
        }

        private void OnDateConfirmed()
        {
            AgeVerification.SaveBirth();
            Check();
        }

        private void Check()
        {
            if (AgeVerification.IsOldEnough())
            {
                NotifySuccess();
            }
            else
            {
                // Under the limit: the purchase ends here; No lets the player give the date anew.
                PopUpUtil.ShowAgeCountPopUp(NotifyDone, () => PopUpUtil.ShowAgeVerificationPopUp(OnDateConfirmed, ToyUtil.GetDefaultLimit().ToString()));
            }
        }
    }
}
