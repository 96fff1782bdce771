/*
 * A listener contract that takes a new integer value and returns a bool, plus the kinds of
 * statistic: counter, maximum or minimum.
 */
namespace Common.Stats
{
    /// <summary>
    /// Changed listener.
    /// </summary>
    public interface IValueChangedListener
    {
        bool ValueChanged(int newValue);
    }

    public enum StatType
    {
        Counter,
        Maximum,
        Minimum,
    }
}
