using UnityEngine;

namespace Village.Buildings
{
    /// <summary>
    /// Finds the village scene's building objects.
    /// </summary>
    public class ZoneController
    {
        /// <summary>
        /// The scene's object of the building; null outside the village or for a building the
        /// scene does not show.
        /// </summary>
        public VisualBuilding GetVisualBuilding(BUILDING_IDs id)
        {
            foreach (VisualBuilding building in Object.FindObjectsOfType<VisualBuilding>())
            {
                if (building.buildingId == id)
                    return building;
            }
            return null;
        }
    }
}
