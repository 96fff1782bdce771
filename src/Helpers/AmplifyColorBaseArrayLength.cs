/*
 * Gives the AmplifyColorBase array length as UIntPtr; three elements yield 3.
 */
namespace Helpers {
    internal sealed class AmplifyColorBaseArrayLength {
        internal static System.UIntPtr GetLength(AmplifyColorBase[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
