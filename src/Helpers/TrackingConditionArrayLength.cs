/*
 * Returns the TrackingCondition array's length as a native unsigned UIntPtr; passing a null array
 * throws NullReferenceException.
 */
namespace Helpers {
    internal sealed class TrackingConditionArrayLength {
        internal static System.UIntPtr GetLength(UIManagement.UISceneTrigger.TrackingCondition[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
