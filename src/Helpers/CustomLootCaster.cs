/*
 * Returns the object as ICustomLoot, or null if not implemented.
 */
namespace Helpers {
    internal sealed class CustomLootCaster {
        internal static Common.Material.ICustomLoot TryCast(object value) {
            return value as Common.Material.ICustomLoot;
        }
    }
}
