/*
 * Returns the object as ItemRadioButton, or null when the object is anything else or null.
 */
namespace Helpers {
    internal sealed class ItemRadioButtonCaster {
        internal static Common.UI.Elements.ItemRadioButton TryCast(object value) {
            return value as Common.UI.Elements.ItemRadioButton;
        }
    }
}
