/*
 * Returns the object as ArmorTrait, or null when it is not one.
 */
namespace Helpers {
    internal sealed class ArmorTraitCaster {
        internal static Common.Hero.ArmorTrait TryCast(object value) {
            return value as Common.Hero.ArmorTrait;
        }
    }
}
