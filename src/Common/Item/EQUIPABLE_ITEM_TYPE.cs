
/*
 * The nine kinds of equipable item, numbered 0 to 8 in declaration order.
 */
namespace Common.Item
{
    public enum EQUIPABLE_ITEM_TYPE
    {
        HELMET,
        NECKLACE,
        CHEST,
        GLOVES,
        RING,
        WEAPON,
        OFFHAND,
        BELT,
        BOOTS
    }
}  
