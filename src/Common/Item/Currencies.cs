using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.EventManagement;
using Common.ObjectManager;

namespace Common.Item
{
	/// <summary>
	/// The player's wallet: the amount held of each currency, and the caps some currencies have.
	/// Every change is told to the Dispatcher as a CurrencyEvent.
	/// </summary>
	public class Currencies : ObjectWithDispatcher
	{
		private readonly Dictionary<CURRENCY_IDs, ObscuredInt> amounts = new Dictionary<CURRENCY_IDs, ObscuredInt>();

		private readonly Dictionary<CURRENCY_IDs, int> caps = new Dictionary<CURRENCY_IDs, int>();

		public int GetAmount(CURRENCY_IDs id)
		{
			ObscuredInt amount;
			return amounts.TryGetValue(id, out amount) ? (int)amount : 0;
		}

		public bool HasAmount(CURRENCY_IDs id, int amount)
		{
			return GetAmount(id) >= amount;
		}

		/// <summary>
		/// Sets the amount as the server reports it (and the cap, where the currency has one; a
		/// negative cap means none).
		/// </summary>
		public void SetAmount(CURRENCY_IDs id, int amount, int cap = -1)
		{
			int change = amount - GetAmount(id);
			amounts[id] = amount;
			if (cap >= 0)
			{
				caps[id] = cap;
			}
			RaiseEvent(new CurrencyEvent(id, change));
		}

		public bool IsCapped(CURRENCY_IDs id)
		{
			int cap;
			return caps.TryGetValue(id, out cap) && GetAmount(id) >= cap;
		}

		/// <summary>
		/// The currency's cap; 0 when it has none.
		/// </summary>
		public int GetCap(CURRENCY_IDs id)
		{
			int cap;
			return caps.TryGetValue(id, out cap) ? cap : 0;
		}

		/// <summary>
		/// Adds amount (a negative amount pays) to the currency of the id.
		/// </summary>
		public void ModifyCurrency(int id, int amount)
		{
			CURRENCY_IDs currency = (CURRENCY_IDs)id;
			amounts[currency] = GetAmount(currency) + amount;
			RaiseEvent(new CurrencyEvent(currency, amount));
		}

		/// <summary>
		/// Pays the cost; nothing is paid (false) when there is not enough of it.
		/// </summary>
		public bool TakeCurrency(Common.Material.Currency cost)
		{
			if (!HasAmount(cost.id, cost.amount))
			{
				return false;
			}
			ModifyCurrency((int)cost.id, -cost.amount);
			return true;
		}
	}
}
