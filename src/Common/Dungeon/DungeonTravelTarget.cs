/*
 * Internal enum with two targets, WORLDMAP as 0 and VILLAGE as 1.
 */
namespace Common.Dungeon
{
    enum DungeonTravelTarget
    {
        WORLDMAP = 0,
        VILLAGE,
    }
}
