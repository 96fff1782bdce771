/*
 * Returns the runtime type handle for System.Object, recoverable with Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class ObjectTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(object).TypeHandle;
        }
    }
}
