/*
 * Allocates a Vector2 array whose elements all start at (0,0).
 */
namespace Helpers {
    internal sealed class Vector2ArrayFactory {
        internal static UnityEngine.Vector2[] CreateArray(int length) {
            return new UnityEngine.Vector2[length];
        }
    }
}
