//////////////////////////////////////////////////////////
// TutorialFamilyTreeAction.cs
// Created by Assembly\Create from TutorialAction on Fri Jun  1 09:58:59 PDT 2012
// In the Editor do not overwrite this file!
//
//////////////////////////////////////////////////////////

using UnityEngine;

using Common.EventManagement;
using Common.ObjectManager;
using Common.Tracking;
using Common.UI.NGUI;
using Common.UI;

namespace Tutorial
{		
	/// <summary>
	/// Waits until selectTab is switched on, then points at the unlock button. The step completes
	/// when the family tree reports a successful upgrade.
	/// </summary>
	public class TutorialFamilyTreeAction : TutorialAction
    {
        public TutorialValueSet[] onUpgradesSucceededSets;
        public UIAdvancedButton unlockButton;
        public UIToggle selectTab;
        /// <summary>
        /// Makes the tab check in FixedUpdate fire once per activation; it is reset to false each
        /// time the step is activated.
        /// </summary>
        private bool selectedHero;
        private HintPointer pointer;
        public ActionKey followAction;
        public ActionKey[] deactivateActions;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active)
            {
                ObjectManagerHub.Instance.FamilyTree.Dispatcher.AddListener<FamilyTreeEvent>(OnFamilyTreeEvent);     
                // Activated before GetComponentInChildren, which skips inactive objects by
                // default.
                pointObject.SetActive(true);
                pointer = pointObject.GetComponentInChildren<HintPointer>();
                unlockButton.isEnabled = true; 
                selectedHero = false;
                // tree_tapped is tracked on every activation, not just the first.
                ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.Third_Castle, FunnelEvent.tree_tapped);
            }
            else
            {                
                ObjectManagerHub.Instance.FamilyTree.Dispatcher.RemoveListener<FamilyTreeEvent>(OnFamilyTreeEvent);     
            }
        }

        /// <summary>
        /// Polls the toggle each physics step while active. The first time it reads true, the code
        /// tracks strength_tab_tapped, sets the unlock button's isEnabled to false, targets the
        /// pointer at the button and sets the flag so this branch never runs again.
        /// </summary>
        void FixedUpdate()
        {
            if (IsActive)
            {
                if (!selectedHero)
                {
                    if (selectTab.value)
                    {
                        ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.Third_Castle, FunnelEvent.strength_tab_tapped);
                        unlockButton.isEnabled = false; 
                        pointer.SetTarget(unlockButton.transform);
                        selectedHero = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only UpgradeSucceeded is handled. Listed keys are removed before followAction is added,
        /// and then each configured tutorial value is set in array order.
        /// </summary>
        private void OnFamilyTreeEvent(FamilyTreeEvent e)
        {
            switch (e.EventType)
            {
                case TreeEventType.UpgradeSucceeded:
                    ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.Third_Castle, FunnelEvent.souls_spent);
                    foreach (ActionKey ak in deactivateActions)
                    {
                        ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ak);
                    }
                    ObjectManagerHub.Instance.TutorialManager.AddActiveKey(followAction);
                    foreach (TutorialValueSet value in onUpgradesSucceededSets)
                    {
                        ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(value);
                    }
                    break;
            }
        }
    }
}
