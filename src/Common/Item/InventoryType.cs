/*
 * Kinds of inventory; GENERIC is value 0, the default when unset.
 */
namespace Common.Item
{
    public enum InventoryType
    {
        GENERIC,
        BACKPACK,
        STASH,
        EQUIPMENT
    }   
}
