namespace Village.Buildings
{
    /// <summary>
    /// The village's buildings. The workshop members share their names with RECIPE_TYPE, which
    /// BuildingUtil maps by name.
    /// </summary>
    public enum BUILDING_IDs
    {
        NONE,
        KEEP,
        WEAPON,
        ARMOR,
        JEWLERY,
        ALCHEMY,
        GOLD_VAULT,
        SOUL_STORAGE,
        CUBE_VAULT,
        STASH
    }
}
