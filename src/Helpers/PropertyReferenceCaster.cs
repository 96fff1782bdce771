/*
 * Returns the object as PropertyReference, or null on type mismatch.
 */
namespace Helpers {
    internal sealed class PropertyReferenceCaster {
        internal static PropertyReference TryCast(object value) {
            return value as PropertyReference;
        }
    }
}
