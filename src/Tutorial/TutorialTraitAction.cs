/*
 * Advances the tutorial when a family tree upgrade succeeds. While the action is active it listens
 * for FamilyTreeEvent. On UpgradeSucceeded it removes this action's key and
 * onUpgradeSucceededDeactivate, adds onUpgradeSucceeded and applies each value set.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;


namespace Tutorial
{
    public class TutorialTraitAction : TutorialAction
    {
        public ActionKey onUpgradeSucceededDeactivate;
        public ActionKey onUpgradeSucceeded;
        public TutorialValueSet[] onUpgradeSucceededSets;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);

            if (active)
            {
                Events.Instance.AddListener<FamilyTreeEvent>(OnFamilyTreeEvent);
            }
            else
            {
                Events.Instance.RemoveListener<FamilyTreeEvent>(OnFamilyTreeEvent);
            }
        }

        void OnFamilyTreeEvent(FamilyTreeEvent e)
        {
            var type = e.EventType;
            // Only UpgradeSucceeded is handled; other event types are ignored.
            switch (type)
            {
                case TreeEventType.UpgradeSucceeded:
                    {
                        // This action's own key is removed first, before the follow-up key is
                        // added.
                        ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                        ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(onUpgradeSucceededDeactivate);
                        ObjectManagerHub.Instance.TutorialManager.AddActiveKey(onUpgradeSucceeded);

                        foreach (var set in onUpgradeSucceededSets)
                        {
                            ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(set);
                        }
                    }
                    break;
            }
        }
    }
}
