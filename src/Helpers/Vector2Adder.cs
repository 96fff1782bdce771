/*
 * Adds component-wise: (1,2) plus (3,4) gives (4,6).
 */
namespace Helpers {
    internal sealed class Vector2Adder {
        internal static UnityEngine.Vector2 Add(UnityEngine.Vector2 left, UnityEngine.Vector2 right) {
            return left + right;
        }
    }
}
