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
    }
}
