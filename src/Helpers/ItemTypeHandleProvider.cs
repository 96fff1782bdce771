/*
 * Returns ITEM_TYPE's runtime type handle, convertible back via Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class ItemTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(Common.Item.ITEM_TYPE).TypeHandle;
        }
    }
}
