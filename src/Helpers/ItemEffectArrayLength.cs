/*
 * Returns the ItemEffect array's length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class ItemEffectArrayLength {
        internal static System.UIntPtr GetLength(Common.Item.ItemEffect[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
