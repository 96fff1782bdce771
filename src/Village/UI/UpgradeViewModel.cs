/*
 * Shows one building's upgrade: its currency icon, next-level cost, description and an upgrade
 * button that is enabled only when the building can upgrade and has a next level. While the view
 * is open, the building's visual is put in its UPGRADE state, and it is restored to NORMAL on
 * destroy. Upgrading goes through CreateUtil, whose completion callback refreshes every field.
 */
using Common.Material;
using Common.Math;
using Common.UI;
using Common.UI.Elements;
using Common.UI.Manager;
using UnityEngine;


using Common.ObjectManager;
using Village.Buildings;
using Village.Util;
using Common.Util;
using Common.Config;

namespace Village.UI
{
    public class UpgradeViewModel : ViewModel
    {
        //PUBLIC VARIABLES
        
        public UILabel upgradeDescription;
        public UIButtonList upgradeButton;
        public UISprite currencyIcon;
        public UILabel cost;
        
        //PRIVATE VARIABLES
        private Building data;
        private VisualBuilding visualBuilding;
        
        //INIT
        public override void InitViewModel()
        {
            // Returns early on a null building, leaving visualBuilding null so OnDestroy does
            // nothing.
            data = this.GetInterface<IData<Building>>().GetData();
            
            if (data == null)
            {
                return;
            }
            
            visualBuilding = ObjectManagerHub.Instance.ZoneController.GetVisualBuilding(data.GetBuildingId());
            
            UpdateData();
            
            if (visualBuilding != null)
            {
                visualBuilding.SetState(VBUILDING_STATE.UPGRADE);
            }
        }
        
        private void UpdateData()
        {
            currencyIcon.spriteName = CurrencyUtil.GetCurrencyKey(data.GetBlueprint().currency);
            
            // A dash takes the cost's place when the building has no next level.
            cost.text = data.GetNextLevel() == null ? "-" : TextUtil.FormatInteger(data.GetNextLevel().cost);
            
            upgradeDescription.text = BuildingUtil.GetDescription(data);
            
            UpdateButton();
        }
        
        private void UpdateButton()
        {
            bool enable = data.CanUpgrade() && data.GetNextLevel() != null;
            
            upgradeButton.Enable(enable);   
            
            // The enabled flag and the visual state are set together, so the button looks disabled
            // whenever it cannot be pressed.
            upgradeButton.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
        }
        
        //LOGIC


        public void UpgradeBuilding()
        {
            CreateUtil.Create(data, OnUpgradeFinished, null, gameObject);
        }
        
        //EVENTS
        
        void OnUpgradeFinished(bool success)
        {
            // Refreshes whether or not the upgrade succeeded, so the cost and the button reflect
            // the building's current level.
            UpdateData();
        }
        
        //UNITY
        
        void OnDestroy()
        {
            if (visualBuilding != null)
            {
                visualBuilding.SetState(VBUILDING_STATE.NORMAL);                
            }
        }
    }
}
