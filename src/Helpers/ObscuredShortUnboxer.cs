/*
 * Unboxes an ObscuredShort struct; a boxed plain short throws InvalidCastException, and null
 * throws NullReferenceException too.
 */
namespace Helpers {
    internal sealed class ObscuredShortUnboxer {
        internal static CodeStage.AntiCheat.ObscuredTypes.ObscuredShort Unbox(object value) {
            return (CodeStage.AntiCheat.ObscuredTypes.ObscuredShort)value;
        }
    }
}
