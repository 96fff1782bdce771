/*
 * Adds two TimeSpans; a sum beyond TimeSpan's range throws OverflowException.
 */
namespace Helpers {
    internal sealed class TimeSpanAdder {
        internal static System.TimeSpan Add(System.TimeSpan left, System.TimeSpan right) {
            return left + right;
        }
    }
}
