/*
 * Allocates a Loot array of default elements; negative length throws OverflowException.
 */
namespace Helpers {
    internal sealed class LootArrayFactory {
        internal static Common.Material.Loot[] CreateArray(int length) {
            return new Common.Material.Loot[length];
        }
    }
}
