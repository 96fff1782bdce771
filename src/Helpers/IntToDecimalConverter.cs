/*
 * Widens an int to decimal, which is always exact: 7 becomes 7m.
 */
namespace Helpers {
    internal sealed class IntToDecimalConverter {
        internal static decimal ToDecimal(int value) {
            return (decimal)value;
        }
    }
}
