/*
 * Returns the DUNGEON_STATS_ATTRIBUTE array length as a native unsigned UIntPtr; a null array
 * throws.
 */
namespace Helpers {
    internal sealed class DungeonStatsAttributeArrayLength {
        internal static System.UIntPtr GetLength(Game.UI.StatAttributeController.DUNGEON_STATS_ATTRIBUTE[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
