/*
 * Allocates a JsonConverter array of null slots to be filled later; negative length throws.
 */
namespace Helpers {
    internal sealed class JsonConverterArrayFactory {
        internal static Newtonsoft.Json.JsonConverter[] CreateArray(int length) {
            return new Newtonsoft.Json.JsonConverter[length];
        }
    }
}
