namespace Helpers {
    internal sealed class ICustomLootModifierTryCaster {
        /// <summary>
        /// Returns null for null input or an object that modifies no custom loot.
        /// </summary>
        internal static Common.Material.ICustomLootModifier TryCastToICustomLootModifier(object value) {
            return value as Common.Material.ICustomLootModifier;
        }
    }
}
