/*
 * Returns the NPCEventDispatcher array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class NPCEventDispatcherArrayLength {
        internal static System.UIntPtr GetLength(Game.NPC.NPCEventDispatcher[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
