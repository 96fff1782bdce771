/*
 * Returns the NavMeshBarrier array's length as a native unsigned UIntPtr; null array throws.
 */
namespace Helpers {
    internal sealed class NavMeshBarrierArrayLength {
        internal static System.UIntPtr GetLength(Game.Gameplay.NavMeshBarrier[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
