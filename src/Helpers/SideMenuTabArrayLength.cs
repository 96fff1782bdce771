/*
 * Returns the SideMenuTab array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class SideMenuTabArrayLength {
        internal static System.UIntPtr GetLength(Common.UI.Dialogs.SideMenuTab[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
