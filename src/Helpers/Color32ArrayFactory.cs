/*
 * Allocates a Color32 array whose elements are all zero; negative length throws.
 */
namespace Helpers {
    internal sealed class Color32ArrayFactory {
        internal static UnityEngine.Color32[] CreateArray(int length) {
            return new UnityEngine.Color32[length];
        }
    }
}
