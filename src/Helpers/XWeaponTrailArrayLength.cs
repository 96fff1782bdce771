/*
 * Returns the XWeaponTrail array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class XWeaponTrailArrayLength {
        internal static System.UIntPtr GetLength(Xft.XWeaponTrail[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
