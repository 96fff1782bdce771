/*
 * Returns the UseableItem array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class UseableItemArrayLength {
        internal static System.UIntPtr GetLength(UseableItem[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
