/*
 * Weapon kinds; NONE is value 0, so an unset weapon type reads as NONE.
 */
namespace Common.Item
{
    public enum WEAPON_TYPE
    {
        NONE,
        SWORD,
        AXE,
        MACE,
        STAFF,
        BOW,
        DAGGER,
        GREATAXE,
        GREATSWORD,
        GREATMACE,
        CROSSBOW,
        WAND
    }
}
