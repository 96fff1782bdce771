namespace Helpers {
    internal sealed class ItemBlueprintCast {
        /// <summary>
        /// Throws InvalidCastException when the blueprint is no item blueprint.
        /// </summary>
        internal static Common.Item.ItemBlueprint CastTo(object value) {
            return (Common.Item.ItemBlueprint)value;
        }
    }
}
