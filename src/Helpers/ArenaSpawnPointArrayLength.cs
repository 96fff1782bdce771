/*
 * Returns the ArenaSpawnPoint array's length as a native unsigned UIntPtr; null array throws.
 */
namespace Helpers {
    internal sealed class ArenaSpawnPointArrayLength {
        internal static System.UIntPtr GetLength(Game.Arena.ArenaSpawnPoint[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
