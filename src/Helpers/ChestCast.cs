namespace Helpers {
    internal sealed class ChestCast {
        /// <summary>
        /// Throws InvalidCastException when the item is no chest.
        /// </summary>
        internal static Common.Item.Chest CastTo(object value) {
            return (Common.Item.Chest)value;
        }
    }
}
