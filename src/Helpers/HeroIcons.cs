namespace Helpers {
    internal sealed class HeroIcons {
        /// <summary>
        /// No item: the hero button shows the hero's own icon again.
        /// </summary>
        internal static readonly Common.Item.Item SAME_ICON = null;
    }
}
