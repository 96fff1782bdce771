/*
 * Returns the object as ArenaGameManager, or null on mismatch or null.
 */
namespace Helpers {
    internal sealed class ArenaGameManagerCaster {
        internal static Game.Arena.ArenaGameManager TryCast(object value) {
            return value as Game.Arena.ArenaGameManager;
        }
    }
}
