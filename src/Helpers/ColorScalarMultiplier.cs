/*
 * Multiplies every channel, alpha included: (1,0.5,0,1)*0.5 gives (0.5,0.25,0,0.5).
 */
namespace Helpers {
    internal sealed class ColorScalarMultiplier {
        internal static UnityEngine.Color Multiply(UnityEngine.Color color, float factor) {
            return color * factor;
        }
    }
}
