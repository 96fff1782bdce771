/*
 * Returns the object as PlayerController, or null on mismatch or null.
 */
namespace Helpers {
    internal sealed class PlayerControllerCaster2 {
        internal static Game.Core.PlayerController TryCast(object value) {
            return value as Game.Core.PlayerController;
        }
    }
}
