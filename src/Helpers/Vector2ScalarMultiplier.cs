/*
 * Scales both components: (1,3) times 2 gives (2,6).
 */
namespace Helpers {
    internal sealed class Vector2ScalarMultiplier {
        internal static UnityEngine.Vector2 Multiply(UnityEngine.Vector2 vector, float factor) {
            return vector * factor;
        }
    }
}
