/*
 * Clears the caller's nullable BannerPlacement in place, so its HasValue becomes false afterwards.
 */
namespace Helpers {
    internal sealed class BannerPlacementResetter {
        internal static void Reset(ref System.Nullable<Common.Banner.BannerPlacement> value) {
            value = default(System.Nullable<Common.Banner.BannerPlacement>);
        }
    }
}
