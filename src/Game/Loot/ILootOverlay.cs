using System.Collections.Generic;

namespace Game.Loot
{
	/// <summary>
	/// A screen that shows the loot a wave brought; without one the loot manager keeps the loot
	/// silently.
	/// </summary>
	public interface ILootOverlay
	{
		void ShowArenaScreen(LootData newLootData, List<string> lootList);
	}
}
