/*
 * Wraps a float as a Json.NET JToken through the library's conversion.
 */
namespace Helpers {
    internal sealed class FloatJTokenConverter {
        internal static Newtonsoft.Json.Linq.JToken ToJToken(float value) {
            return (Newtonsoft.Json.Linq.JToken)value;
        }
    }
}
