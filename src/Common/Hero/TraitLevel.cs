/*
 * Lists six trait levels, Fixed first and Legendary last.
 */
namespace Common.Hero
{
    public enum TraitLevel
    {
        Fixed,
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary
    }
}
