/*
 * Returns the object as NPCController, or null on mismatch or null.
 */
namespace Helpers {
    internal sealed class NPCControllerCaster {
        internal static Game.Core.NPCController TryCast(object value) {
            return value as Game.Core.NPCController;
        }
    }
}
