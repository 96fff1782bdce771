/*
 * Uses Unity's Quaternion inequality operator rather than reference or boxed equality.
 */
namespace Helpers {
    internal sealed class QuaternionComparer {
        internal static bool NotEquals(UnityEngine.Quaternion left, UnityEngine.Quaternion right) {
            return left != right;
        }
    }
}
