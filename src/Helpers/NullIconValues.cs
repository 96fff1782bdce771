namespace Helpers {
    internal sealed class NullIconValues {
        /// <summary>
        /// No item: an item icon set to it shows nothing.
        /// </summary>
        internal static readonly Common.Item.Item DefaultKey = null;
    }
}
