/*
 * Unboxes an ObscuredDecimal struct; a boxed plain decimal throws InvalidCastException, and null
 * throws NullReferenceException.
 */
namespace Helpers {
    internal sealed class ObscuredDecimalUnboxer {
        internal static CodeStage.AntiCheat.ObscuredTypes.ObscuredDecimal Unbox(object value) {
            return (CodeStage.AntiCheat.ObscuredTypes.ObscuredDecimal)value;
        }
    }
}
