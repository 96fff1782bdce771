/*
 * Allocates a GUILayoutOption array whose slots all start null; negative length throws
 * OverflowException.
 */
namespace Helpers {
    internal sealed class GUILayoutOptionArrayFactory {
        internal static UnityEngine.GUILayoutOption[] CreateArray(int length) {
            return new UnityEngine.GUILayoutOption[length];
        }
    }
}
