/*
 * Allocates an AnimationCurve array of null slots; negative length throws OverflowException.
 */
namespace Helpers {
    internal sealed class AnimationCurveArrayFactory {
        internal static UnityEngine.AnimationCurve[] CreateArray(int length) {
            return new UnityEngine.AnimationCurve[length];
        }
    }
}
