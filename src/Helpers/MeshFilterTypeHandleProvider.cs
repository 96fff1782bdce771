/*
 * Returns MeshFilter's runtime type handle, convertible back via Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class MeshFilterTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(UnityEngine.MeshFilter).TypeHandle;
        }
    }
}
