/*
 * Returns the UIAdvancedButton array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class UIAdvancedButtonArrayLength {
        internal static System.UIntPtr GetLength(Common.UI.NGUI.UIAdvancedButton[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
