/*
 * Returns ITEM_SLOT's runtime type handle, convertible back via Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class ItemSlotTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(Common.Hero.ITEM_SLOT).TypeHandle;
        }
    }
}
