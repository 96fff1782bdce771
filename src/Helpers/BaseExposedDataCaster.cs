/*
 * Returns the object as BaseExposedData, or null on type mismatch.
 */
namespace Helpers {
    internal sealed class BaseExposedDataCaster {
        internal static PrefabEvolution.BaseExposedData TryCast(object value) {
            return value as PrefabEvolution.BaseExposedData;
        }
    }
}
