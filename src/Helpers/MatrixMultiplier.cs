/*
 * Multiplies matrices in order; the result applies right's transform first, then left's.
 */
namespace Helpers {
    internal sealed class MatrixMultiplier {
        internal static UnityEngine.Matrix4x4 Multiply(UnityEngine.Matrix4x4 left, UnityEngine.Matrix4x4 right) {
            return left * right;
        }
    }
}
