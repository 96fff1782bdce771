using UnityEngine;

using Common.EventManagement;
using Common.ObjectManager;

using Village.UI;

namespace Village.Buildings
{
    /// <summary>
    /// Lets the player upgrade its building; its dialog shows the building's next level and cost.
    /// </summary>
    public class Upgrade : BuildingComponent
    {
        public Upgrade(Building building) : base(BUILDING_COMPONENT_TYPE.UPGRADE, building)
        {
        }

        public override void Attach(BuildingManager manager)
        {
            manager.RaiseEvent(new BuildingComponentEvent<Upgrade>(this));
        }

        public override DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.UPGRADE_DIALOG;
        }

        /// <summary>
        /// The upgrade dialog reads the building through IData&lt;Building&gt;.
        /// </summary>
        public override bool OpenDialog(GameObject go)
        {
            GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog<BuildingRef, Building>(GetDialogType(), building, go, string.Empty, false);
            return true;
        }
    }
}
