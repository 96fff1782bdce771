/*
 * Converts a plain float into an ObscuredFloat through that type's own conversion operator.
 */
namespace Helpers {
    internal sealed class FloatObscurer {
        internal static CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Obscure(float value) {
            return (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)value;
        }
    }
}
