/*
 * Casts an object to INPPlateListener; non-implementing types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class PlateListenerCaster {
        internal static WELVIVIK.INPPlateListener Cast(object value) {
            return (WELVIVIK.INPPlateListener)value;
        }
    }
}
