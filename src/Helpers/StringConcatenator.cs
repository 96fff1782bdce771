/*
 * Joins three strings, treating null as empty: ("a", null, "c") gives "ac".
 */
namespace Helpers {
    internal sealed class StringConcatenator {
        internal static string ConcatStrings(string first, string second, string third) {
            return first + second + third;
        }
    }
}
