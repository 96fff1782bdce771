/*
 * Unboxes a WEAPON_TYPE; null or another boxed type throws an exception.
 */
namespace Helpers {
    internal sealed class WeaponTypeUnboxer {
        internal static Common.Item.WEAPON_TYPE Unbox(object value) {
            return (Common.Item.WEAPON_TYPE)value;
        }
    }
}
