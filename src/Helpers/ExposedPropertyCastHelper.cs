/*
 * Casts to ExposedProperty, throwing InvalidCastException where the "as" counterpart returns null.
 */
namespace Helpers {
    internal sealed class ExposedPropertyCastHelper {
        internal static PrefabEvolution.ExposedProperty Cast(object value) {
            return (PrefabEvolution.ExposedProperty)value;
        }
    }
}
