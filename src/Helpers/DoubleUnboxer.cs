/*
 * Unboxes a double; a boxed int throws InvalidCastException, null throws.
 */
namespace Helpers {
    internal sealed class DoubleUnboxer {
        internal static double Unbox(object value) {
            return (double)value;
        }
    }
}
