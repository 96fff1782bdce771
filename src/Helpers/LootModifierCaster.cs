/*
 * Casts an object to ILootModifier; non-implementing types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class LootModifierCaster {
        internal static Common.Material.ILootModifier Cast(object value) {
            return (Common.Material.ILootModifier)value;
        }
    }
}
