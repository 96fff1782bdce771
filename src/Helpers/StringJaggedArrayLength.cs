/*
 * Returns the outer row count of the jagged array as UIntPtr; null throws.
 */
namespace Helpers {
    internal sealed class StringJaggedArrayLength {
        internal static System.UIntPtr GetLength(string[][] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
