/*
 * Converts a plain short into an ObscuredShort through that type's own conversion operator.
 */
namespace Helpers {
    internal sealed class ShortObscurer {
        internal static CodeStage.AntiCheat.ObscuredTypes.ObscuredShort Obscure(short value) {
            return (CodeStage.AntiCheat.ObscuredTypes.ObscuredShort)value;
        }
    }
}
