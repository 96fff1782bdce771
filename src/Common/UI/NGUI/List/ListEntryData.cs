using System.Collections.Generic;

namespace Common.UI.NGUI.List
{
	/// <summary>
	/// One row of a GenericList: its labels in column order, a key and state the formatters get,
	/// and named extra values (an icon URL, a user name).
	/// </summary>
	public class ListEntryData
	{
		public int key;

		public int state;

		public List<string> labels = new List<string>();

		public Dictionary<string, string> metaData = new Dictionary<string, string>();

		public ListEntryData(string[] labels)
		{
			this.labels.AddRange(labels);
		}
	}
}
