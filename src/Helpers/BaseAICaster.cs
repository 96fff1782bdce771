/*
 * Casts an object to BaseAI; an incompatible type throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class BaseAICaster {
        internal static Game.AI.BaseAI Cast(object value) {
            return (Game.AI.BaseAI)value;
        }
    }
}
