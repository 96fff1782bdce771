namespace Helpers {
    internal sealed class HeroDataHolder {
        /// <summary>
        /// No hero data.
        /// </summary>
        internal static readonly Common.Hero.HeroData Value = null;
    }
}
