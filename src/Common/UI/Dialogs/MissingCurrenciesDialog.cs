/*
 * Reports currencies the player lacks. MissingCurrenciesData carries the list,
 * MissingCurrenciesDataRef holds it on the dialog object, and the view model reads it in
 * InitViewModel, so SetData must be called on the ref before initialization. Only the gold amount
 * is displayed. The main click closes the dialog and opens the shop, while a background click only
 * closes it.
 */
using System.Collections.Generic;
using Common.Material;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class MissingCurrenciesData
    {
        public List<Currency> currencies;

        public MissingCurrenciesData(List<Currency> currencies)
        {
            this.currencies = currencies;
        }
    }

    public class MissingCurrenciesDataRef : MonoBehaviour, IData<MissingCurrenciesData>
    {
        private MissingCurrenciesData data;

        public void SetData(MissingCurrenciesData data)
        {
            this.data = data;
        }

        public MissingCurrenciesData GetData()
        {
            return this.data;
        }
    }

    public class MissingCurrenciesViewModel : ViewModel
    {
        private MissingCurrenciesData data;

        public UILabel goldAmount;

        public override void InitViewModel()
        {
            this.data = base.GetComponent<MissingCurrenciesDataRef>().GetData();
            foreach (Currency currency in this.data.currencies)
            {
                // Every entry is checked. With two gold entries the label shows the second, and
                // with none it keeps its authored text.
                if (currency.id == Common.Item.CURRENCY_IDs.GOLD)
                {
                    this.goldAmount.text = TextUtil.FormatInteger(currency.amount);
                }
            }
        }

        public void OnClick()
        {
            UIExtension.CloseDialogForObject(this, string.Empty);
            // The dialog closes before shop 1 is opened in its Normal state, so the two dialogs
            // are not shown together.
            ObjectManagerHub.Instance.DialogManager.ShowDialog<ShopData, ShopAndState>(DIALOG_TYPE.SHOP_DIALOG, new ShopAndState(ShopViewModel.State.Normal, ObjectManagerHub.Instance.ShopManager.GetShop(1), 0), null, string.Empty, false);
        }

        public void OnBgClicked()
        {
            UIExtension.CloseDialogForObject(this, string.Empty);
        }
    }
}
