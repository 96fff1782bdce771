/*
 * While active, points the tutorial hint at a claim button in the achievement grid as long as any
 * achievement can be claimed, rechecking after each claim event. When none remain claimable, it
 * hides the pointer, applies the configured tutorial values, removes the deactivateActions keys
 * and activates followAction.
 */
using Common;
using Common.Achievements;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.NGUI;
using UnityEngine;

namespace Tutorial
{
    public class TutorialAchievementAction : TutorialAction
    {
        public Transform grid;
        public ActionKey[] deactivateActions;
        public ActionKey followAction;
        public TutorialValueSet[] valueSets;

        private HintPointer hintPointer;


        protected override void SetActive(bool active)
        {
            base.SetActive(active);

            // Add/Remove event for AchievementEvents
            if (active)
            {
                // The claim listener lives only while the action is active.
                ObjectManagerHub.Instance.AchievementManager.Dispatcher.AddListener<AchievementEvent>(OnAchievementEvent);
            }
            else
            {
                ObjectManagerHub.Instance.AchievementManager.Dispatcher.RemoveListener<AchievementEvent>(OnAchievementEvent);
            }

            // Also runs on deactivation, so the completion branch can fire when no claimable
            // achievement remains at that point.
            PointToClaim();
        }


        private void OnAchievementEvent(AchievementEvent e)
        {
            if (e.EventType == ACHIEVEMENT_EVENT_TYPE.ACHIEVEMENT_CLAIMED)
            {
                PointToClaim();
            }
        }


        private void PointToClaim()
        {
            bool pointer = HasClaimableAchievements();

            if (pointer)
            {
                // Search for an active button
                var buttonList = grid.GetComponentInChildren<UIAdvancedButton>();
                UIAdvancedButton button = buttonList;

                if (button != null)
                {
                    PointTo(button.transform);
                }
            }
            else
            {
                // hide pointer
                pointObject.SetActive(false);

                // active other stuffs
                foreach (TutorialValueSet tutorialValueSet in valueSets)
                {
                    ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(tutorialValueSet);
                }
                foreach (ActionKey key in deactivateActions)
                {
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                }
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(followAction);
            }
        }


        private void PointTo(Transform t)
        {
            // The pointer is activated and looked up only once; later calls just retarget it.
            if (hintPointer == null)
            {
                pointObject.SetActive(true);
                hintPointer = pointObject.GetComponentInChildren<HintPointer>();
            }
            hintPointer.SetTarget(t);
        }


        private bool HasClaimableAchievements()
        {
            var achievementManager = ObjectManagerHub.Instance.AchievementManager;
            Achievement[] achievements = achievementManager.GetAchievements();

            foreach (var achievement in achievements)
            {
                // Stops at the first claimable achievement; an empty array yields false.
                if (achievement.CanClaim())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
