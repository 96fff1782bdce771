/*
 * Adds component-wise: (1,2,3) plus (1,1,1) gives (2,3,4).
 */
namespace Helpers {
    internal sealed class Vector3Adder {
        internal static UnityEngine.Vector3 Add(UnityEngine.Vector3 left, UnityEngine.Vector3 right) {
            return left + right;
        }
    }
}
