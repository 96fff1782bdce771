/*
 * Two modes, Full 0 and Delta 1, so Full is the default.
 */
namespace Common.Material
{
    public enum CurrencyAddMode
    {
        Full,
        Delta
    }
}
