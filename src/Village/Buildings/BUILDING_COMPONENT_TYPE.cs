namespace Village.Buildings
{
    /// <summary>
    /// The kinds of feature a building has; a building holds at most one component of each kind.
    /// </summary>
    public enum BUILDING_COMPONENT_TYPE
    {
        WORKSHOP,
        CUBE_VAULT,
        ALCHEMY,
        KEEP,
        UPGRADE
    }
}
