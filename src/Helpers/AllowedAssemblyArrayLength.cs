/*
 * Returns the AllowedAssembly array's length as a native-sized UIntPtr; a null array throws
 * NullReferenceException.
 */
namespace Helpers {
    internal sealed class AllowedAssemblyArrayLength {
        internal static System.UIntPtr GetLength(CodeStage.AntiCheat.Detectors.InjectionDetector.AllowedAssembly[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
