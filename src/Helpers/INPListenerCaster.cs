/*
 * Casts an object to INPListener; non-implementing types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class INPListenerCaster {
        internal static WELVIVIK.INPListener Cast(object value) {
            return (WELVIVIK.INPListener)value;
        }
    }
}
