/*
 * Returns the InfoMapping array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class InfoMappingArrayLength2 {
        internal static System.UIntPtr GetLength(Tutorial.TutorialInfoUI.InfoMapping[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
