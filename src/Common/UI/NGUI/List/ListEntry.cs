using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.NGUI.List
{
	/// <summary>
	/// A row of a GenericList: it keeps the named extra values of the entry it shows.
	/// </summary>
	public class ListEntry : MonoBehaviour
	{
		/// <summary>
		/// The training partner of the row: its hero's and its player's ids.
		/// </summary>
		public const string PARTNER_ID_KEY = "id";

		private Dictionary<string, string> metaData = new Dictionary<string, string>();

		public void SetData(ListEntryData data)
		{
			metaData = data.metaData;
		}

		/// <summary>
		/// The value of the key; null when the entry has none.
		/// </summary>
		public string GetMetaData(string key)
		{
			string value;
			return metaData.TryGetValue(key, out value) ? value : null;
		}
	}
}
