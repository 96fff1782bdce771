/*
 * Shows one currency's icon and current amount, and keeps the amount up to date. It listens to the
 * inventory's currency dispatcher from `Awake` until `OnDestroy`. Clicking shows a limit widget
 * that hides itself three seconds later.
 */
namespace Common.UI.Elements
{
    using System.Collections;
    using Common.EventManagement;
    using Common.Item;
    using Common.ObjectManager;
    using Common.Util;
    using UnityEngine;

	public class CurrencyLabel : MonoBehaviour
	{
		public UISprite icon;
		public UILabel label;
		public UIWidget limit;
		public UILabel limitLabel;
		public CURRENCY_IDs currency;

		private IEnumerator _delay;

		void Awake()
		{
			icon.spriteName = CurrencyUtil.GetCurrencyKey(currency);
		    ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.AddListener<CurrencyEvent>(OnCurrencyChanged);
		}

		void Start()
		{
			// Passing no event skips the currency filter, so the label shows the current amount
			// before any change arrives.
			OnCurrencyChanged();
		}

		void OnClick()
		{
			if (limit != null)
			{
				limit.gameObject.SetActive(true);

                // Stopping the earlier hide coroutine means each click restarts the three-second
                // countdown instead of the first click's timer hiding the widget early.
                if (_delay != null)
                {
                    StopCoroutine(_delay);
                }

			    _delay = DisableLimit();
			    StartCoroutine(_delay);
			}
		}

		IEnumerator DisableLimit()
        {
            yield return new WaitForSeconds(3f);
            limit.gameObject.SetActive(false);
		}

		void OnCurrencyChanged(CurrencyEvent e = null)
		{
            // The dispatcher sends changes for every currency, so events for other currencies are
            // ignored.
            if (e != null && e.currencyType != currency)
            {
                return;
            }

			label.text = TextExtension.GetText(this, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(currency));
		}

		void OnDestroy()
        {
		    // Each link of the chain is checked before unsubscribing, because the manager, its
		    // currencies or its dispatcher may already be gone when this object is destroyed.
		    if (ObjectManagerHub.Instance.InventoryManager != null)
		    {
                if (ObjectManagerHub.Instance.InventoryManager.GetCurrencies() != null)
                {
                    if (ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher != null)
                    {
                        ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.RemoveListener<CurrencyEvent>(OnCurrencyChanged);
                    }
                }
            }
		}
	}
}
