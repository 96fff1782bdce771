/*
 * Returns the object as a non-generic IList, so arrays and List<T> match; otherwise null.
 */
namespace Helpers {
    internal sealed class IListCaster {
        internal static System.Collections.IList TryCast(object value) {
            return value as System.Collections.IList;
        }
    }
}
