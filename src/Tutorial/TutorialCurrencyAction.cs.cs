/*
 * Reacts to currency events for one configured currency by recording a single tutorial value set.
 * It then swaps tutorial action keys, removing the deactivate keys before adding the activate
 * keys.
 */
using Common.UI;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;
using Common.UI.NGUI;



namespace Tutorial
{
    public class TutorialCurrencyAction : TutorialAction
    {
        public Common.Item.CURRENCY_IDs currencyId;
        public ActionKey[] deactivateKeys;
        public ActionKey[] activateKeys;
        public TutorialValueSet valueSet;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if(active)
                Events.Instance.AddListener<CurrencyEvent>(OnCurrencyEvent);
            else
                Events.Instance.RemoveListener<CurrencyEvent>(OnCurrencyEvent);
        }

        private void OnCurrencyEvent(CurrencyEvent e)
        {
            // Events for any other currency are ignored; a matching event repeats the whole update
            // each time it arrives while the action is active.
            if(e.currencyType == currencyId)
            {
                ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
                foreach(ActionKey key in deactivateKeys)
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);

                foreach(ActionKey key in activateKeys)
                    ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);
            }
        }
    }
}
