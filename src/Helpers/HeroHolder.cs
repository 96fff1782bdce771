namespace Helpers {
    internal sealed class HeroHolder {
        /// <summary>
        /// No hero.
        /// </summary>
        internal static readonly Common.Hero.Hero Value = null;
    }
}
