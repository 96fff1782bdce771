using Common.Item;

namespace Common.EventManagement
{
	/// <summary>
	/// A currency's amount changed by amount (negative when paid).
	/// </summary>
	public class CurrencyEvent : GameEvent
	{
		public readonly CURRENCY_IDs currencyType;
		public readonly int amount;

		public CurrencyEvent(CURRENCY_IDs currencyType, int amount)
		{
			this.currencyType = currencyType;
			this.amount = amount;
		}
	}
}
