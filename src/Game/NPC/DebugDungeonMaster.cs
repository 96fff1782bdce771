using UnityEngine;

namespace Game.NPC {
    public static class DebugDungeonMaster {
        private static DungeonMaster instance = null;
        /// <summary>
        /// Lazily builds one shared DungeonMaster. Later calls return the same one until
        /// ResetInstance clears it.
        /// </summary>
        public static DungeonMaster GetInstance() {
            if (instance == null) {
                // The enemy info of the dungeon whose level is loaded (its level is named after
                // it); another level has none.
                Common.Dungeon.DungeonBlueprint dungeon = (Common.Dungeon.DungeonBlueprint)Common.ObjectManager.ObjectManagerHub.Instance.Static.DungeonFactory.GetBlueprint(Application.loadedLevelName);
                Common.Dungeon.DungeonBlueprintEnemyInfo d = dungeon != null ? dungeon.enemyInfo : new Common.Dungeon.DungeonBlueprintEnemyInfo();
                instance = new DungeonMaster(d);
            }
            return instance;
        }

        /// <summary>
        /// The next GetInstance call builds a new master for whatever scene is loaded then.
        /// </summary>
        public static void ResetInstance() {
            instance = null;
        }
    }
}
