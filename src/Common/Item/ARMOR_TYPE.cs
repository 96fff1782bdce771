/*
 * Armor weight classes, ordered light, medium, heavy as values 0, 1 and 2.
 */
namespace Common.Item
{
    public enum ARMOR_TYPE
    {
        LIGHT,
        MEDIUM,
        HEAVY
    }

}
