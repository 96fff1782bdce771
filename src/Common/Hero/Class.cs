/*
 * Hero class enum with lowercase members: warrior 0, mage 1, rogue 2.
 */
namespace Common.Hero
{
    public enum Class
    {
        warrior,
        mage,
        rogue
    };
}
