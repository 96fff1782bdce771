using UnityEngine;

using Common.ObjectManager;

using Village.UI;
using Village.Util;

namespace Village.Buildings
{
    /// <summary>
    /// A building's object in the village scene. It hands its building's overview (the buttons of
    /// the building's components) to the BuildingOverviewDataRef of its tap trigger, and the
    /// upgrade screen puts it into the upgrade state while it shows the building.
    /// </summary>
    public class VisualBuilding : MonoBehaviour
    {
        public BUILDING_IDs buildingId;

        private VBUILDING_STATE state = VBUILDING_STATE.NORMAL;

        void Start()
        {
            BuildingOverviewDataRef dataRef = GetComponent<BuildingOverviewDataRef>();
            Building building = ObjectManagerHub.Instance.BuildingManager.GetBuilding(buildingId);
            if (dataRef != null && building != null)
                dataRef.SetData(BuildingUtil.GetOverviewData(building));
        }

        public VBUILDING_STATE GetState()
        {
            return state;
        }

        public void SetState(VBUILDING_STATE state)
        {
            this.state = state;
        }
    }

    public enum VBUILDING_STATE
    {
        NORMAL,
        UPGRADE
    }
}
