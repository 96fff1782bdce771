/*
 * Multiplies two decimals; results beyond decimal range throw OverflowException.
 */
namespace Helpers {
    internal sealed class DecimalMultiplier {
        internal static decimal Multiply(decimal left, decimal right) {
            return left * right;
        }
    }
}
