/*
 * Returns the runtime type handle of CompilerGeneratedAttribute, which Type.GetTypeFromHandle
 * turns back into a Type.
 */
namespace Helpers {
    internal sealed class CompilerGeneratedAttributeTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute).TypeHandle;
        }
    }
}
