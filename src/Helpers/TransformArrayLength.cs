/*
 * Returns the Transform array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class TransformArrayLength {
        internal static System.UIntPtr GetLength(UnityEngine.Transform[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
