/*
 * Returns how many recipe lists the array holds, not their total recipes, as UIntPtr; null throws.
 */
namespace Helpers {
    internal sealed class RecipeListArrayLength {
        internal static System.UIntPtr GetLength(System.Collections.Generic.List<Village.Crafting.Recipe>[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
