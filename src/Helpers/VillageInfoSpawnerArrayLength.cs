/*
 * Returns the VillageInfoSpawner array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class VillageInfoSpawnerArrayLength {
        internal static System.UIntPtr GetLength(Common.UI.Dialogs.VillageInfoSpawner[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
