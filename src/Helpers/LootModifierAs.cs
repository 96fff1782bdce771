namespace Helpers {
    internal sealed class LootModifierAs {
        /// <summary>
        /// Returns null for null input or an object that modifies no loot.
        /// </summary>
        internal static Common.Material.ILootModifier AsOrNull(object value) {
            return value as Common.Material.ILootModifier;
        }
    }
}
