namespace Helpers {
    internal sealed class CustomLootModifierCaster {
        /// <summary>
        /// Throws InvalidCastException when the object modifies no custom loot.
        /// </summary>
        internal static Common.Material.ICustomLootModifier Cast(object value) {
            return (Common.Material.ICustomLootModifier)value;
        }
    }
}
