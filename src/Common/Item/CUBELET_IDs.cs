/*
 * Names the five cubelet material kinds, numbered 0 to 4 in order.
 */
using Newtonsoft.Json.Linq;


namespace Common.Item
{
    public enum CUBELET_IDs
    {
        CLOTH,
        HIDE,
        STONE,
        METAL,
        WOOD
    }
}
