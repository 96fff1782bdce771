/*
 * Wraps a bool as a Json.NET JToken through the library's conversion.
 */
namespace Helpers {
    internal sealed class BoolJTokenConverter {
        internal static Newtonsoft.Json.Linq.JToken ToJToken(bool value) {
            return (Newtonsoft.Json.Linq.JToken)value;
        }
    }
}
