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
}
