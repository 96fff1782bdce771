/*
 * Returns the ArenaWaveRewardDisplay array's length as a native UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class ArenaWaveRewardDisplayArrayLength {
        internal static System.UIntPtr GetLength(Game.UI.ArenaWaveRewardDisplay[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
