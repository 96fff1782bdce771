/*
 * Trait categories with ITEM explicitly 0, then WEAPON, ARMOR, DAMAGE as 1 to 3.
 */
namespace Common.Hero
{
    public enum HeroTraitCategory
    {
        ITEM = 0,
        WEAPON,
        ARMOR,
        DAMAGE
    }
}
