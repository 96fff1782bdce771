/*
 * Sets the caller's Vector3 variable to (0,0,0) in place.
 */
namespace Helpers {
    internal sealed class Vector3Resetter {
        internal static void Reset(ref UnityEngine.Vector3 value) {
            value = new UnityEngine.Vector3();
        }
    }
}
