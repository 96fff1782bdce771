/*
 * Jewelry item kinds, numbered NECKLACE 0 through QUIVER 4.
 */
namespace Common.Item
{

    public enum JEWLERY_TYPE
    {
        NECKLACE,
        RING,
        BELT,
        MOJO,
        QUIVER
    }
}
