/*
 * A building component tied to one recipe type that opens the crafting dialog for that type. On
 * attach it announces itself to the BuildingManager through a BuildingComponentEvent. It builds
 * its description from a building level's value.
 */
using UnityEngine;

using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;

using Tutorial;
using Village.Buildings;
using Village.Crafting;

namespace Village.Buildings
{
    public class Workshop : BuildingComponent
    {
        private RECIPE_TYPE workshopType;

        public Workshop(RECIPE_TYPE workshopType, Building building) : base(BUILDING_COMPONENT_TYPE.WORKSHOP, building)
        {
            this.workshopType = workshopType;
        }

        public RECIPE_TYPE GetRecipeType()
        {
            return workshopType;
        }

        public override void Attach(BuildingManager manager)
        {
            manager.RaiseEvent(new BuildingComponentEvent<Workshop>(this));
        }

        public override DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.WEAPON_CRAFTING_DIALOG;
        }

        public override bool OpenDialog(GameObject go)
        {
            // Passes workshopType to the dialog as its data.
            GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog<RecipeTypeData, System.Enum>(GetDialogType(), workshopType, go, "", false);
            // Once the intro tutorial value reaches 130, opening a jewelry, weapon or armor
            // workshop also shows that workshop's entry banner; any other recipe type shows no
            // banner.
            if (TutorialUtil.GetIntroTutorialValue() >= 130)
            {
                switch (workshopType)
                {
                    case RECIPE_TYPE.JEWLERY:
                        ObjectManagerHub.Instance.BannerManager.ShowBanner(global::Common.Banner.BannerPlacement.EnterJewelry, null, false);
                        break;
                    case RECIPE_TYPE.WEAPON:
                        ObjectManagerHub.Instance.BannerManager.ShowBanner(global::Common.Banner.BannerPlacement.EnterWeaponry, null, false);
                        break;
                    case RECIPE_TYPE.ARMOR:
                        ObjectManagerHub.Instance.BannerManager.ShowBanner(global::Common.Banner.BannerPlacement.EnterArmory, null, false);
                        break;
                }
            }
            return true;
        }

        public override string GetDescription(BuildingLevel level)
        {
            string pre = LocaKeys.CAN_CRAFT_UP_TO_LEVEL;
            // Shows value plus one after the building's localized type name, so a level whose
            // value is 4 reads 5.
            return LocaUtil.Localize(pre, "", TypeUtil.GetLocalizedTypeName(building), ":", TextUtil.FormatInteger(level.value + 1));
        }
    }
}
