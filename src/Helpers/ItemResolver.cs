namespace Helpers {
    internal sealed class ItemResolver {
        /// <summary>
        /// Throws InvalidCastException when the object is no item.
        /// </summary>
        internal static Common.Item.Item Resolve(object value) {
            return (Common.Item.Item)value;
        }
    }
}
