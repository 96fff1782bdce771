/*
 * Casts an object to DungeonBlueprint; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class DungeonBlueprintCaster {
        internal static Common.Dungeon.DungeonBlueprint Cast(object value) {
            return (Common.Dungeon.DungeonBlueprint)value;
        }
    }
}
