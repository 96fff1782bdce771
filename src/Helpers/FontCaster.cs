/*
 * Returns the object as a UnityEngine Font, or null on mismatch.
 */
namespace Helpers {
    internal sealed class FontCaster {
        internal static UnityEngine.Font TryCast(object value) {
            return value as UnityEngine.Font;
        }
    }
}
