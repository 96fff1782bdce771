/*
 * Returns the object as IMaterials, or null if not implemented.
 */
namespace Helpers {
    internal sealed class MaterialsCaster {
        internal static Common.Material.IMaterials TryCast(object value) {
            return value as Common.Material.IMaterials;
        }
    }
}
