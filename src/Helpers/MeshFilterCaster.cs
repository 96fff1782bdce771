/*
 * Casts an object to MeshFilter; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class MeshFilterCaster {
        internal static UnityEngine.MeshFilter Cast(object value) {
            return (UnityEngine.MeshFilter)value;
        }
    }
}
