/*
 * Casts an object to DungeonEnemiesPerDifficulty; any incompatible runtime type throws
 * InvalidCastException.
 */
namespace Helpers {
    internal sealed class DungeonEnemiesPerDifficultyCaster {
        internal static Common.Dungeon.DungeonEnemiesPerDifficulty Cast(object value) {
            return (Common.Dungeon.DungeonEnemiesPerDifficulty)value;
        }
    }
}
