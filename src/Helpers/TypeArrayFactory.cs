/*
 * Allocates a Type array of null slots; negative length throws OverflowException.
 */
namespace Helpers {
    internal sealed class TypeArrayFactory {
        internal static System.Type[] CreateArray(int length) {
            return new System.Type[length];
        }
    }
}
