/*
 * Compares string contents ordinally; two nulls are equal, null versus "" is not.
 */
namespace Helpers {
    internal sealed class StringComparer {
        internal static bool AreEqual(string left, string right) {
            return left == right;
        }
    }
}
