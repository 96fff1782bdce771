/*
 * Returns the LevelTransition array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class LevelTransitionArrayLength {
        internal static System.UIntPtr GetLength(Game.Util.LevelTransition[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
