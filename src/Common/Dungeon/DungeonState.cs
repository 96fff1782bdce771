/*
 * Internal three-value enum visible only in its assembly: Initialized 0, Entered 1, Exit 2.
 */
namespace Common.Dungeon
{
    enum DungeonState
    {
        Initialized = 0,
        Entered,
        Exit,
    }
}
