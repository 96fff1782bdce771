/*
 * Wraps a string as a Json.NET JToken through the library's conversion.
 */
namespace Helpers {
    internal sealed class StringJTokenConverter {
        internal static Newtonsoft.Json.Linq.JToken ToJToken(string value) {
            return (Newtonsoft.Json.Linq.JToken)value;
        }
    }
}
