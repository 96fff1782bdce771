/*
 * Casts an object to TypeBase; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class TypeBaseCaster {
        internal static Common.Type.TypeBase Cast(object value) {
            return (Common.Type.TypeBase)value;
        }
    }
}
