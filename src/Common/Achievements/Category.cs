/*
 * Achievement categories; WEAPONMASTER is value 0, the default for an unset field.
 */
namespace Common.Achievements
{
    public enum Category
    {
        WEAPONMASTER,
        SLAYER,
        EXPLORER,
        CRAFTER,
        COLLECTOR,
        VILLAGE,
        STATS,
        MISC,
        SPEEDRUNNER,
        COMBAT
    }

}
