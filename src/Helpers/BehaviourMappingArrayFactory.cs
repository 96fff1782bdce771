/*
 * Allocates a BehaviourMapping array of default elements; negative length throws
 * OverflowException.
 */
namespace Helpers {
    internal sealed class BehaviourMappingArrayFactory {
        internal static Game.Gameplay.BehaviourMapping[] CreateArray(int length) {
            return new Game.Gameplay.BehaviourMapping[length];
        }
    }
}
