/*
 * Casts an object to Class[]; other array types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class HeroClassArrayCaster {
        internal static Common.Hero.Class[] Cast(object value) {
            return (Common.Hero.Class[])value;
        }
    }
}
