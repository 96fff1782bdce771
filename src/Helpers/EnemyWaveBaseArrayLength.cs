/*
 * Returns the EnemyWaveBase array's length as a native UIntPtr; null array throws.
 */
namespace Helpers {
    internal sealed class EnemyWaveBaseArrayLength {
        internal static System.UIntPtr GetLength(Game.NPC.EnemyWaveBase[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
