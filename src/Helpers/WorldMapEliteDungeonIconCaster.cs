/*
 * Returns the object as WorldMapEliteDungeonIcon, or null when it is any other type or null.
 */
namespace Helpers {
    internal sealed class WorldMapEliteDungeonIconCaster {
        internal static WorldMap.WorldMapEliteDungeonIcon TryCast(object value) {
            return value as WorldMap.WorldMapEliteDungeonIcon;
        }
    }
}
