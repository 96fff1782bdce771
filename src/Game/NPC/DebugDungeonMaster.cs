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
                // The static-data managers refresh their links before the enemy info for the
                // loaded scene is looked up.
                Common.ObjectManager.ObjectManagerHub.Instance.staticData.enemyManager.UpdateLinks();
                Common.ObjectManager.ObjectManagerHub.Instance.staticData.harmonyManager.UpdateLinks();
                Common.ObjectManager.ObjectManagerHub.Instance.staticData.resistanceManager.UpdateLinks();
                Common.ObjectManager.ObjectManagerHub.Instance.staticData.npcFactory.UpdateLinks();
                Common.ObjectManager.ObjectManagerHub.Instance.staticData.touchPatternManager.UpdateLinks();
                Common.Dungeon.DungeonBlueprintEnemyInfo d = Common.ObjectManager.ObjectManagerHub.Instance.staticData.enemyManager.GetEnemyInfoFromSceneName(Application.loadedLevelName);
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
