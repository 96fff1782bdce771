/*
 * Returns the bool array length as UIntPtr; null array throws.
 */
namespace Helpers {
    internal sealed class BoolArrayLength {
        internal static System.UIntPtr GetLength(bool[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
