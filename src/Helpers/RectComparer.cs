/*
 * True when x, y, width or height of the rectangles differ.
 */
namespace Helpers {
    internal sealed class RectComparer {
        internal static bool NotEquals(UnityEngine.Rect left, UnityEngine.Rect right) {
            return left != right;
        }
    }
}
