/*
 * Serializes currency amounts into a JSON array of {"id", "amount"} objects, and first sums lists
 * that repeat a currency into one amount per id.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using Common.Material;
using Common.Item;

namespace Common.Util
{
	public class CurrenciesUtil
	{
		#region Json methods
		public static JArray SerializeCurrencyMap(Dictionary<CURRENCY_IDs, ObscuredInt> currency_ids) {
			JArray json_currency_ids = new JArray();

			foreach (KeyValuePair<CURRENCY_IDs, ObscuredInt> kvp in currency_ids)	{
				JObject json_currency_id = new JObject();
				json_currency_id.Add("id", (int) kvp.Key);
				json_currency_id.Add("amount", (int) kvp.Value);

				json_currency_ids.Add(json_currency_id);
			}

			return json_currency_ids;
		}

		/// <summary>
		/// Duplicate ids are summed before mapping, so GOLD 10 and GOLD 5 yield a single object
		/// with amount 15.
		/// </summary>
		public static JArray SerializeCurrencyList(List<Currency> currencies) {
			Dictionary<CURRENCY_IDs, ObscuredInt> currency_ids = new Dictionary<CURRENCY_IDs, ObscuredInt>();

			foreach (Currency currency in currencies) {
				if (currency_ids.ContainsKey(currency.id)) {
					currency_ids[currency.id] = (int) (currency_ids[currency.id] + currency.amount);
				}
				else {
					currency_ids[currency.id] = (int) (currency.amount);
				}
			}

			return SerializeCurrencyMap(currency_ids);
		}
		#endregion
	}
}
