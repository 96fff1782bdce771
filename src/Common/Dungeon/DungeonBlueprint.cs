using Blueprint;
using Blueprint.Factory;
using Common;

namespace Common.Dungeon
{
    /// <summary>
    /// Separates ordinary wings from boss wings.
    /// </summary>
    public enum DUNGEON_WING_TYPE
    {
        WING,
        WING_BOSS
    }

    /// <summary>
    /// Declared from easiest to hardest.
    /// </summary>
    public enum Difficulties
    {
        Normal, Tough, Hard, Brutal, Nightmare, Insane, Hell
    }

    /// <summary>
    /// A dungeon of the world map.
    /// </summary>
    [System.Serializable]
    public class DungeonBlueprint : BlueprintBase
    {
        public DungeonDifficultyLevel[] difficultyLevels = new DungeonDifficultyLevel[0];

        /// <summary>The wings (trials) before the boss wing.</summary>
        public int trials = 1;

        /// <summary>Elite dungeons have no continue after death.</summary>
        public bool elite;

        /// <summary>A single level with no floors, wings or score.</summary>
        public bool levelOnly;

        /// <summary>Prefab paths of the buildings (vendors...) set up on each floor.</summary>
        public string[] buildings = new string[0];

        /// <summary>The most a wing rewards, by wing.</summary>
        public int[] wingRewards = new int[0];

        public DungeonBlueprintEnemyInfo enemyInfo = new DungeonBlueprintEnemyInfo();
    }
}
