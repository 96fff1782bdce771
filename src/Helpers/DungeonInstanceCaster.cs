/*
 * Returns the object as DungeonInstance, or null on mismatch or null.
 */
namespace Helpers {
    internal sealed class DungeonInstanceCaster {
        internal static Common.Dungeon.DungeonInstance TryCast(object value) {
            return value as Common.Dungeon.DungeonInstance;
        }
    }
}
