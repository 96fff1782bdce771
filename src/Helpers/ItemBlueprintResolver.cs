namespace Helpers {
    internal sealed class ItemBlueprintResolver {
        /// <summary>
        /// Throws InvalidCastException when the blueprint is no item blueprint.
        /// </summary>
        internal static Common.Item.ItemBlueprint Resolve(object value) {
            return (Common.Item.ItemBlueprint)value;
        }
    }
}
