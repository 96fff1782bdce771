/*
 * Returns the object as ExposedProperty, or null instead of throwing on mismatch.
 */
namespace Helpers {
    internal sealed class ExposedPropertyCaster {
        internal static PrefabEvolution.ExposedProperty TryCast(object value) {
            return value as PrefabEvolution.ExposedProperty;
        }
    }
}
