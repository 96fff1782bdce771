/*
 * On activation, turns off every UIToggle under toogleParent, then turns on activeToggle and adds
 * each follow-up key; deactivation only calls the base.
 */
using UnityEngine;
using Common.ObjectManager;


namespace Tutorial
{
    public class TutorialUIToggleAction : TutorialAction
    {
        public Transform toogleParent;
        public UIToggle activeToggle;
        public ActionKey[] followActions;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);

            if (active)
            {
                var toggles = toogleParent.GetComponentsInChildren<UIToggle>();

                foreach (var toggle in toggles)
                {
                    toggle.value = false;
                }

                // Set after the clearing loop, so the loop cannot switch it back off if it lies
                // under toogleParent.
                activeToggle.value = true;

                foreach (var key in followActions)
                {
                    ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);
                }
            }
        }
    }
}
