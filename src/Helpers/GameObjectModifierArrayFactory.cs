/*
 * Allocates a GameObjectModifier array of default elements; a negative length throws
 * OverflowException.
 */
namespace Helpers {
    internal sealed class GameObjectModifierArrayFactory {
        internal static Common.UI.FSM.GameObjectModifier[] CreateArray(int length) {
            return new Common.UI.FSM.GameObjectModifier[length];
        }
    }
}
