//////////////////////////////////////////////////////////
// TutorialEquipWeaponAction.cs
// Created by Assembly\Create from TutorialAction on Wed Jun 13 10:41:10 PDT 2012
// In the Editor do not overwrite this file!
//
//////////////////////////////////////////////////////////

using UnityEngine;

using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Common.Tracking;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI;

namespace Tutorial
{		
	/// <summary>
	/// Points the player first at an inventory weapon of TutorialUtil.RequiredWeaponType in the
	/// grid, then at the equip button once that weapon is highlighted. The step finishes when a
	/// hero event carries an item of that weapon type.
	/// </summary>
	public class TutorialEquipWeaponAction : TutorialAction
    {
        public GameObject itemScrollView;
        public Transform grid;
        public Transform equipButton;
        public ActionKey onFinishAction;
        public ActionKey[] onFinishDeactivate;
        public TutorialValueSet valueSet;
        /// <summary>
        /// Taken from under pointObject on each activation.
        /// </summary>
        private HintPointer pointer;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active)
            {
                Events.Instance.AddListener<HeroEvent>(OnHeroEquipEvent);
                Events.Instance.AddListener<SelectedUIEvent>(OnGameObjectSelected);
                // pointObject is activated before the lookup because GetComponentInChildren
                // without includeInactive skips inactive objects.
                pointObject.SetActive(true);
                pointer = pointObject.GetComponentInChildren<HintPointer>();
                ValidatePointer();
            }
            else
            {
                Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
                Events.Instance.RemoveListener<SelectedUIEvent>(OnGameObjectSelected);
                pointObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// The event type is not checked, so any hero event whose item has the required weapon type
        /// finishes the step. Any other item only re-aims the pointer.
        /// </summary>
        private void OnHeroEquipEvent(HeroEvent e)
        {
            if (e.item.GetWeaponType() == TutorialUtil.RequiredWeaponType)
            {
                ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.Second_Castle, FunnelEvent.equip_tapped);
                pointObject.SetActive(false);
                foreach(ActionKey ak in onFinishDeactivate)
                {
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ak);
                }
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(onFinishAction);
                ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
            }
            else
            {
                ValidatePointer();
            }
        }

        /// <summary>
        /// Re-aims the pointer only when the selection is an inventory item holding an equipable
        /// weapon (weapon type not NONE) whose crafted data names the current player's id as
        /// creator. All other selections are ignored.
        /// </summary>
        private void OnGameObjectSelected(SelectedUIEvent e)
        {
            GameInventoryItem item = e.SelectedGameObject.GetComponent<GameInventoryItem>();
            if (item == null)
            {
                return;
            }            
            EquipableItem e_item = item.GetItem() as EquipableItem;
            if (e_item != null)
            {
                if (e_item.GetWeaponType() != WEAPON_TYPE.NONE)
                {
                    if (string.Equals(e_item.GetCraftedData().creatorUsername, ObjectManagerHub.Instance.Player.GetId()))
                    {
                        ValidatePointer();
                    }
                }     
            }
        }

        /// <summary>
        /// Only the first grid item of the required weapon type counts. If it is not highlighted,
        /// the pointer targets that item; if it is, weapon_selected is tracked and the pointer
        /// moves to the equip button. When no such item exists, the pointer keeps its current
        /// target.
        /// </summary>
        private void ValidatePointer()
        {
            GameInventoryItem[] items = grid.GetComponentsInChildren<GameInventoryItem>();
            foreach (GameInventoryItem item in items)
            {
                EquipableItem e = item.GetItem() as EquipableItem;
                if (e != null)
                {
                    if (e.GetWeaponType() == TutorialUtil.RequiredWeaponType)
                    {
                        SelectedUIElement select = item.GetComponent<SelectedUIElement>();
                        if (!select.IsHighlighted())
                        {
                            pointer.SetTarget(item.transform);
                        }
                        else
                        {
                            // Tracked on every call that finds the weapon highlighted, so repeated
                            // selections or hero events can record it more than once.
                            ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.Second_Castle, FunnelEvent.weapon_selected);
                            pointer.SetTarget(equipButton);
                        }
                        return;
                    }
                }
            }
        }
    }
}
