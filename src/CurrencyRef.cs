/*
 * Shows one currency's icon, formatted amount and, when a name label is assigned, its localized
 * name.
 */
using UnityEngine;
using Common.Util;

public class CurrencyRef : MonoBehaviour
{
		private Common.Material.Currency currency;
		public UISprite icon;
		public UILabel amount;
		public UILabel currencyName;
	
		public void SetData (Common.Material.Currency currency)
		{
				// Kept so UpdateData can look up the sprite and name by the currency's id.
				this.currency = currency;
				UpdateData ();
		}

		private void UpdateData ()
		{
				icon.spriteName = Common.Util.CurrencyUtil.GetCurrencyKey (currency.id);
				amount.text = Common.Util.TextUtil.FormatInteger (currency.amount);
				if (currencyName != null) {
						currencyName.text = Common.Util.CurrencyUtil.GetCurrencyLocalizedName (currency.id);
				}
		}
}
