/*
 * Casts an object to Building; incompatible types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class BuildingCaster {
        internal static Village.Buildings.Building Cast(object value) {
            return (Village.Buildings.Building)value;
        }
    }
}
