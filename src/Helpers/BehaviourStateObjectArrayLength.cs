/*
 * Returns the BehaviourStateObject array length as UIntPtr; a null array throws
 * NullReferenceException.
 */
namespace Helpers {
    internal sealed class BehaviourStateObjectArrayLength {
        internal static System.UIntPtr GetLength(Game.Gameplay.BehaviourStateObject[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
