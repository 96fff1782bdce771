/*
 * Unboxes a bool; null throws, any other boxed type throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class BoolUnboxer {
        internal static bool Unbox(object value) {
            return (bool)value;
        }
    }
}
