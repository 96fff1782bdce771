/*
 * Returns the object as ObscuredString, or null; a plain string does not match this check.
 */
namespace Helpers {
    internal sealed class ObscuredStringCaster {
        internal static CodeStage.AntiCheat.ObscuredTypes.ObscuredString TryCast(object value) {
            return value as CodeStage.AntiCheat.ObscuredTypes.ObscuredString;
        }
    }
}
