/*
 * Reads a JToken as string via Json.NET's explicit conversion; a null token gives null.
 */
namespace Helpers {
    internal sealed class JTokenStringConverter {
        internal static string ToText(Newtonsoft.Json.Linq.JToken value) {
            return (string)value;
        }
    }
}
