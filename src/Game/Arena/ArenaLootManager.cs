using System.Collections.Generic;
using Game.Loot;
using Newtonsoft.Json.Linq;

namespace Game.Arena
{
    public class ArenaLootManager : LootManager
    {
        public ArenaLootManager() { }
        public ArenaLootManager(JObject lootDataJObject) : base(lootDataJObject) {}

        //We rename this guy so that we can simplify some of the logic for when a wave is done, etc.
        public void OnDungeonDropResponse(JObject response)
        {
            // Wave loot reuses the puzzle-end loot path.
            OnPuzzleEndResponse(response);
        }

        protected override void VerifyItemsAndShowUI(LootData newLootData, List<string> lootList)
        {
            // With no dungeon overlay, the base loot UI is shown instead of the arena screen.
            if (dungeon_loot_overlay_ == null)
                base.VerifyItemsAndShowUI(newLootData, lootList);
            else
                dungeon_loot_overlay_.ShowArenaScreen(newLootData, lootList);
        }
    }
}
