/*
 * Returns the MATItem array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class MATItemArrayLength {
        internal static System.UIntPtr GetLength(MATSDK.MATItem[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
