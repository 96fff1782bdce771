/*
 * Casts an object to CubeletConversion; a mismatch throws InvalidCastException.
 */
namespace Helpers {
    internal sealed class CubeletConversionCaster {
        internal static Common.Item.CubeletConversion Cast(object value) {
            return (Common.Item.CubeletConversion)value;
        }
    }
}
