/*
 * The alchemy building component: it gives its base the type ALCHEMY, opens ALCHEMY_DIALOG, and on
 * Attach raises, through the manager, a BuildingComponentEvent typed with Alchemy that carries
 * this instance.
 */
using Common.EventManagement;

namespace Village.Buildings
{
    /// <summary>
    /// The alchemist, which upgrades equipable items with orbs.
    /// </summary>
    public class Alchemy : BuildingComponent
    {
        public Alchemy(Building building) : base(BUILDING_COMPONENT_TYPE.ALCHEMY, building)
        {
        }

        public override void Attach(BuildingManager manager)
        {
            manager.RaiseEvent(new BuildingComponentEvent<Alchemy>(this));
        }

        public override DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.ALCHEMY_DIALOG;
        }
    }
}
