/*
 * Returns the TutorialCondition array's length as a native unsigned UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class TutorialConditionArrayLength {
        internal static System.UIntPtr GetLength(Tutorial.TutorialCondition[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
