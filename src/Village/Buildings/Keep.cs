using Common.EventManagement;

namespace Village.Buildings
{
    /// <summary>
    /// The keep, whose level is the village level that gates every other building's upgrades.
    /// </summary>
    public class Keep : BuildingComponent
    {
        public Keep(Building building) : base(BUILDING_COMPONENT_TYPE.KEEP, building)
        {
        }

        public override void Attach(BuildingManager manager)
        {
            manager.RaiseEvent(new BuildingComponentEvent<Keep>(this));
        }

        public override DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.KEEP_DIALOG;
        }
    }
}
