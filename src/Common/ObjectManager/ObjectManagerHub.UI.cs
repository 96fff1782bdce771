using Common.Util;
using GameDataEditor;

namespace Common.ObjectManager
{
	public partial class ObjectManagerHub
	{
		/// <summary>The game data editor's rows (the shop badges' icons).</summary>
		public GDEDataManager GDEDataManager { get; private set; }

		public DecorationUtil decorationUtil { get; private set; }

		void StartUI()
		{
			GDEDataManager = new GDEDataManager();
			decorationUtil = new DecorationUtil();
		}
	}
}
