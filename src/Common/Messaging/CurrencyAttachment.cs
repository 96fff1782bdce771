using Common.Item;
using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging
{
	/// <summary>
	/// An amount of one currency.
	/// </summary>
	public class CurrencyAttachment : Attachment, ILootModifier
	{
		private Currency currency;

		public CurrencyAttachment(JObject data) : base(data) { }

		/// <summary>
		/// The currency reaches the wallet as loot (ModifyLoot), so granting adds nothing more.
		/// </summary>
		public override bool Apply()
		{
			return true;
		}

		public override bool CanApply()
		{
			return true;
		}

		public override void Load(JObject data)
		{
			currency = data.ToObject<Currency>(JSONUtil.Settings);
		}

		public override string GetDescription()
		{
			return TextUtil.FormatPair(CurrencyUtil.GetCurrencyLocalizedName(currency.id), TextUtil.FormatInteger(currency.amount));
		}

		public override bool TryMerge(IAttachment other)
		{
			CurrencyAttachment same = other as CurrencyAttachment;
			if (same != null && same.currency.id == currency.id)
			{
				currency.amount += same.currency.amount;
				return true;
			}
			return false;
		}

		public void ModifyLoot(ILoot loot)
		{
			loot.GetCurrencies().Add(currency);
		}
	}
}
