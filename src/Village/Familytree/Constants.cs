/*
 * Lists three trait path types and three attributes: Strength, Dexterity, Intelligence.
 */
namespace Village.Familytree
{
    public enum TraitPathType
    {
        Power,
        Mastery,
        Illumination
    }

    public enum TraitAttribute
    {
        Strength,
        Dexterity,
        Intelligence
    }
}
