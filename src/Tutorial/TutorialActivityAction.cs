/*
 * Mirrors the on/off state of a watched object into a pair of tutorial keys. The state is the
 * object's activeSelf or, with checkToggleValue, a UIToggle's value. When the state is on,
 * activeAction is added and inactiveAction removed, and when off the reverse; either case can also
 * remove key. Validation runs on enable, and in FixedUpdate whenever the state differs from the
 * last validated value while the action is active.
 */
using Common.ObjectManager;
using Common.UI.NGUI;
using UnityEngine;

namespace Tutorial
{
    public class TutorialActivityAction : TutorialAction
    {
        public GameObject activeGameObject;
        public bool checkToggleValue;             // if the activeGameObject contains a toggle which state must be observed
        /// <summary>
        /// Assigned in Awake only when checkToggleValue is set, which is also the only case where
        /// IsObjectActive reads it.
        /// </summary>
        private UIToggle button;
        /// <summary>
        /// Starts false, so an object that is already on triggers Validate on the first FixedUpdate
        /// while active.
        /// </summary>
        private bool lastValue;

        public ActionKey activeAction;
        public ActionKey inactiveAction;

        public ActionKey onEnableValidateAction; 

        public bool deactivateOnActivity;
        public bool deactivateOnInactivity;


        void Awake()
        {
            if (checkToggleValue)
            {
                button = activeGameObject.GetComponent<UIToggle>();
            }
        }


        private void FixedUpdate()
        {
            if (IsActive)
            {
                if (IsObjectActive() != lastValue)
                {
                    Validate();
                }
            }
        }


        private void OnEnable()
        {

            // onEnableValidateAction allows validation on enable even when this action is not
            // active.
            if (IsActive || ObjectManagerHub.Instance.TutorialManager.IsKeyActive(onEnableValidateAction))
            {
                Validate();
            }
        }


        private bool IsObjectActive()
        {
            bool value;

            if (checkToggleValue)
            {
                value = button.value;
            }
            else
            {
                value = activeGameObject.activeSelf;
            }

            return value;
        }

        private void Validate()
        {
            bool value = IsObjectActive();

            if (value)
            {
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(activeAction);
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(inactiveAction);
                if (deactivateOnActivity)
                {
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                }
            }
            else
            {
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(activeAction);
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(inactiveAction);
                if (deactivateOnInactivity)
                {
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                }
            }

            // Recorded so FixedUpdate only revalidates on a change.
            lastValue = value;
        }
    }
}
