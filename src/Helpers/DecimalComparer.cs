/*
 * Compares decimals numerically, so 1.0m != 1.00m is false.
 */
namespace Helpers {
    internal sealed class DecimalComparer {
        internal static bool NotEquals(decimal left, decimal right) {
            return left != right;
        }
    }
}
