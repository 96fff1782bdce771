/*
 * Casts an object to Achievement; a mismatched type throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class AchievementCaster {
        internal static Common.Achievements.Achievement Cast(object value) {
            return (Common.Achievements.Achievement)value;
        }
    }
}
