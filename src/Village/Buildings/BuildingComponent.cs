/*
 * Base for the parts a Building is made of. Each component knows its type and its owning building,
 * and the building attaches it to the BuildingManager. Subclasses may override the dialog, name,
 * description and refresh behaviour. The defaults are no dialog, an unknown name, a null
 * description and no refresh work.
 */
using UnityEngine;

using Common.ObjectManager;
using Common.Util;

namespace Village.Buildings
{
    public abstract class BuildingComponent
    {
        protected Building building;

        public delegate bool DialogOpenFunction(GameObject go);

        private BUILDING_COMPONENT_TYPE component;

        public BuildingComponent(BUILDING_COMPONENT_TYPE component, Building building)
        {
            this.component = component;
            this.building = building;
        }

        public abstract void Attach(BuildingManager manager);

        public Building GetBuilding()
        {
            return building;
        }

        public BUILDING_COMPONENT_TYPE GetComponentType()
        {
            return component;
        }

        public virtual string GetName()
        {
            return LocaKeys.UNKNOWN;
        }

        public virtual DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.NONE;
        }

        public virtual bool OpenDialog(GameObject go)
        {
            GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog(GetDialogType(), go, true, string.Empty, false);
            return true;
        }

        /// <summary>
        /// Describes the building's next level, which is null when the building is at its highest
        /// level.
        /// </summary>
        public string GetDescription()
        {
            return GetDescription(building.GetNextLevel());
        }

        public virtual string GetDescription(BuildingLevel level)
        {
            return null;
        }

        public virtual void Refresh()
        {

        }
    }
}
