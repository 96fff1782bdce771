/*
 * Returns the ActionButton array's element count as a native unsigned UIntPtr; null throws.
 */
namespace Helpers {
    internal sealed class ActionButtonArrayLength {
        internal static System.UIntPtr GetLength(Common.UI.Elements.ActionButton[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
