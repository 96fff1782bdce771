/*
 * Returns the BehaviourMapping array's length as a native UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class BehaviourMappingArrayLength {
        internal static System.UIntPtr GetLength(Game.Gameplay.BehaviourMapping[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
