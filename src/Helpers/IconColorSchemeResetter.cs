/*
 * Overwrites the caller's IconColorScheme variable with a newly constructed value in place.
 */
namespace Helpers {
    internal sealed class IconColorSchemeResetter {
        internal static void Reset(ref WorldMap.IconColorScheme value) {
            value = new WorldMap.IconColorScheme();
        }
    }
}
