/*
 * Scales all four components: (1,2,3,4) times 2 gives (2,4,6,8).
 */
namespace Helpers {
    internal sealed class Vector4Scaler {
        internal static UnityEngine.Vector4 Multiply(UnityEngine.Vector4 vector, float factor) {
            return vector * factor;
        }
    }
}
