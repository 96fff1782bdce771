/*
 * Returns the object as CubeletItem, or null when it is not one.
 */
namespace Helpers {
    internal sealed class CubeletItemCaster {
        internal static Common.Item.CubeletItem TryCast(object value) {
            return value as Common.Item.CubeletItem;
        }
    }
}
