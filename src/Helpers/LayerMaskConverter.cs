/*
 * Treats the int as layer bits: 5 selects layers 0 and 2.
 */
namespace Helpers {
    internal sealed class LayerMaskConverter {
        internal static UnityEngine.LayerMask ToLayerMask(int value) {
            return (UnityEngine.LayerMask)value;
        }
    }
}
