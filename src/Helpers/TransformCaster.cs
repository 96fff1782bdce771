/*
 * Casts an object to Transform; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class TransformCaster {
        internal static UnityEngine.Transform Cast(object value) {
            return (UnityEngine.Transform)value;
        }
    }
}
