/*
 * Three dungeon event kinds numbered 0 to 2 in declaration order.
 */
namespace Common.EventManagement
{
    public enum DungeonEventType
    {
        LeavingFloor,
        BossKilled,
        HighscoreUpdated
    }
}
