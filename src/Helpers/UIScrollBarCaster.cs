/*
 * Returns the object as UIScrollBar, or null on type mismatch.
 */
namespace Helpers {
    internal sealed class UIScrollBarCaster {
        internal static UIScrollBar TryCast(object value) {
            return value as UIScrollBar;
        }
    }
}
