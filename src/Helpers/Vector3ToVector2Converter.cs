/*
 * Drops z when converting: (1,2,3) becomes the Vector2 (1,2).
 */
namespace Helpers {
    internal sealed class Vector3ToVector2Converter {
        internal static UnityEngine.Vector2 ToVector2(UnityEngine.Vector3 value) {
            return (UnityEngine.Vector2)value;
        }
    }
}
