/*
 * Casts an object to ItemVariationDescription; an incompatible runtime type throws
 * InvalidCastException here.
 */
namespace Helpers {
    internal sealed class ItemVariationDescriptionCaster {
        internal static Village.Crafting.ItemVariationDescription Cast(object value) {
            return (Village.Crafting.ItemVariationDescription)value;
        }
    }
}
