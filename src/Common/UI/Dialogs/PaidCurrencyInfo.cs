/*
 * A button that only players who pass ToyUtil.IsRestrictedUser see. Clicking it sets up a
 * paid-currency info request, and the server's reply is shown in a popup.
 */
using Common.Item;
using Common.UI.Dialogs;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public partial class PaidCurrencyInfo : MonoBehaviour
    {
        private PaidCurrencyInfoRequester _infoRequester;

        private void Awake()
        {
            // The object shows itself only for restricted users. For everyone else it stays
            // inactive, so it can never be clicked.
            gameObject.SetActive(ToyUtil.IsRestrictedUser());
        }

        public void OnClick()
        {
            // A requester is made only on the first click. Later clicks leave the existing one in
            // place.
            if(_infoRequester == null)
                _infoRequester = new PaidCurrencyInfoRequester(ServerFinishedCallback);
        }

        /// <summary>
        /// The server's answer, the player's wallet: a popup tells how many skulls, the currency
        /// bought with money, the player holds.
        /// </summary>
        private void ServerFinishedCallback(Newtonsoft.Json.Linq.JObject response)
        {
            int paid = 0;
            // A reply with no "currencies" array falls back to an empty one, so the popup reports
            // 0.
            foreach (Newtonsoft.Json.Linq.JToken currency in response.Value<Newtonsoft.Json.Linq.JArray>("currencies") ?? new Newtonsoft.Json.Linq.JArray())
            {
                // If several entries carry the skulls id, the last one read wins.
                if (currency.Value<int>("id") == (int)CURRENCY_IDs.SKULLS)
                {
                    paid = currency.Value<int>("amount");
                }
            }
            PopUpUtil.ShowInfoPopUp(LocaUtil.Localize("paid_currency_title"), LocaUtil.Localize("paid_currency_text", "%AMOUNT%", paid.ToString()), false);
        }

    }
}
