using System.Collections.Generic;

namespace Common.UI.LayoutData
{
	/// <summary>
	/// The atlas table (UI/HUD/MainAtlasTable): for each atlas name, its variants.
	/// </summary>
	public class LayoutAtlasListRoot : ILayoutDefinitions
	{
		public class Entry : ILayoutDefinition
		{
			public string id { get; set; }

			public List<LayoutDefinition> layoutAtlas = new List<LayoutDefinition>();
		}

		public List<Entry> atlases = new List<Entry>();

		private Dictionary<string, Entry> byName;

		public void InitLayouts()
		{
			byName = new Dictionary<string, Entry>();
			foreach (Entry entry in atlases)
				byName[entry.id] = entry;
		}

		/// <summary>
		/// The entry of the atlas, or null when the table has none.
		/// </summary>
		public Entry RetrieveFromName(string name)
		{
			Entry entry;
			byName.TryGetValue(name, out entry);
			return entry;
		}
	}
}
