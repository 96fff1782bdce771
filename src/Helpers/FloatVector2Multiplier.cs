/*
 * Scales both components: 2 * (1,3) gives (2,6), same as vector*factor.
 */
namespace Helpers {
    internal sealed class FloatVector2Multiplier {
        internal static UnityEngine.Vector2 Multiply(float factor, UnityEngine.Vector2 vector) {
            return factor * vector;
        }
    }
}
