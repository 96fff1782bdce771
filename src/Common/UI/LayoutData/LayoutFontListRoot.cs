using System.Collections.Generic;

namespace Common.UI.LayoutData
{
	/// <summary>
	/// The font table (UI/HUD/MainFontTable): for each font name, its variants.
	/// </summary>
	public class LayoutFontListRoot : ILayoutDefinitions
	{
		public class Entry : ILayoutDefinition
		{
			public string id { get; set; }

			public List<LayoutFont> layoutFont = new List<LayoutFont>();
		}

		public List<Entry> fonts = new List<Entry>();

		private Dictionary<string, Entry> byName;

		public void InitLayouts()
		{
			byName = new Dictionary<string, Entry>();
			foreach (Entry entry in fonts)
				byName[entry.id] = entry;
		}

		/// <summary>
		/// The entry of the font, or null when the table has none.
		/// </summary>
		public Entry RetrieveFromName(string name)
		{
			Entry entry;
			byName.TryGetValue(name, out entry);
			return entry;
		}
	}
}
