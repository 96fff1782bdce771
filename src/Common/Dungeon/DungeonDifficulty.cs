/*
 * Seven difficulty members, Normal 0 through Hell 6, numbered in declaration order.
 */
namespace Common.Dungeon
{
    public enum DungeonDifficulty
    {
        Normal,
        Tough,
        Hard,
        Brutal,
        Nightmare,
        Insane,
        Hell
    }
}
