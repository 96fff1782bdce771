/*
 * Returns how many lists the array holds, not their contents, as UIntPtr; null throws.
 */
namespace Helpers {
    internal sealed class GameObjectListArrayLength {
        internal static System.UIntPtr GetLength(System.Collections.Generic.List<UnityEngine.GameObject>[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
