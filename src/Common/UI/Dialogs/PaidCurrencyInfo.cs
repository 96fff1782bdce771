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
            // The button exists only for restricted users; for everyone else it stays inactive.
            gameObject.SetActive(ToyUtil.IsRestrictedUser());
        }

        public void OnClick()
        {
            // One requester per instance; later clicks create nothing new.
            if(_infoRequester == null)
                _infoRequester = new PaidCurrencyInfoRequester(ServerFinishedCallback);
        }

    }
}
