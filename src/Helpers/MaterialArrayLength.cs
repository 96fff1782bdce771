/*
 * Returns the Material array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class MaterialArrayLength {
        internal static System.UIntPtr GetLength(UnityEngine.Material[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
