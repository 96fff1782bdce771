using System.Collections.Generic;

using Common.ObjectManager;

namespace Village.Buildings
{
    /// <summary>
    /// Holds the village's buildings by id and carries their events (BuildingEvent,
    /// BuildingComponentEvent) on its dispatcher.
    /// </summary>
    public class BuildingManager : ObjectWithDispatcher
    {
        private Dictionary<BUILDING_IDs, Building> buildings = new Dictionary<BUILDING_IDs, Building>();

        /// <summary>
        /// Creates the building from its blueprint at the saved level and xp and keeps it under
        /// its id, replacing any building kept under that id before.
        /// </summary>
        public Building AddBuilding(BUILDING_IDs id, BuildingBlueprint blueprint, int level, int xp)
        {
            Building building = new Building(blueprint);
            buildings[id] = building;
            building.Initialize(id, level, xp, this);
            return building;
        }

        /// <summary>
        /// Null for a building the village does not have.
        /// </summary>
        public Building GetBuilding(BUILDING_IDs id)
        {
            Building building;
            buildings.TryGetValue(id, out building);
            return building;
        }

        /// <summary>
        /// The keep's level, 0 while the village has no keep.
        /// </summary>
        public int VillageLevel()
        {
            Building keep = GetBuilding(BUILDING_IDs.KEEP);
            return keep == null ? 0 : (int)keep.GetCurrentLevel().level;
        }
    }
}
