/*
 * Returns the CostumeRef array's length as a native unsigned UIntPtr; null array throws.
 */
namespace Helpers {
    internal sealed class CostumeRefArrayLength {
        internal static System.UIntPtr GetLength(Common.UI.Dialogs.CostumeRef[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
