/*
 * Returns TestComponent's runtime type handle, convertible back via Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class TestComponentTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(UnityTest.TestComponent).TypeHandle;
        }
    }
}
