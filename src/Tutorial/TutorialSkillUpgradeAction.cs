/*
 * Guides a skill upgrade inside the book panel and reacts to the SkillEvent UPGRADE. While the
 * action is active, FixedUpdate polls the panel's visibility. Opening the panel aims the hint
 * pointer at the button of the child that centerOnChild centers, and closing it adds
 * onCloseAndNoSuccess unless closeCondition holds. Dragging the scroll view hides the pointer, and
 * a finished centering shows it again. An upgrade hides the pointer, removes this action's key and
 * the onSuccessDeactivate keys, adds the onUpgradesSucceeded keys and applies the value sets.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.NGUI;

namespace Tutorial
{
    public class TutorialSkillUpgradeAction : TutorialAction
    {
        public GameObject bookPanel;
        public GameObject bookPointer;

        public UIScrollView scrollView;
        public UICenterOnChild centerOnChild;

        bool bookActiveStatus;

        public TutorialCondition closeCondition;
        public ActionKey onCloseAndNoSuccess;

        public ActionKey[] onUpgradesSucceeded;
        public ActionKey[] onSuccessDeactivate;
        public TutorialValueSet[] onUpgradesSucceededSets;

        bool checkStatus;

        HintPointer pointer;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);

            if(active)
            {

                Events.Instance.AddListener<SkillEvent>(OnSkillEvent);

                // The pointer object is activated briefly so GetComponentInChildren, which skips
                // inactive objects by default, can find the HintPointer; it then stays hidden
                // until the books open.
                bookPointer.SetActive(true);
                pointer = bookPointer.GetComponentInChildren<HintPointer>();
                bookPointer.SetActive(false);

                centerOnChild.onFinished += OnCenterFinished;
                scrollView.onDragStarted += OnDragStarted;

                checkStatus = true;
            }
            else
            {
                Events.Instance.RemoveListener<SkillEvent>(OnSkillEvent);

                centerOnChild.onFinished -= OnCenterFinished;
                scrollView.onDragStarted -= OnDragStarted;

                checkStatus = false;
            }
        }

        void FixedUpdate()
        {
            if(checkStatus)
            {
                // bookActiveStatus starts false and is not reset on deactivation, so changes are
                // measured against the last state seen; a panel already open at the first
                // activation triggers BooksOpened on the first tick.
                if(bookActiveStatus != bookPanel.activeSelf)
                {
                    bookActiveStatus = bookPanel.activeSelf;
                    if(bookActiveStatus)
                    {
                        BooksOpened();
                    }
                    else
                    {
                        BooksClosed();
                    }
                }
            }
        }

        void BooksOpened()
        {
            OnCenterFinished();
        }

        void BooksClosed()
        {
            // Closing the books is reported only when closeCondition is not met in the tutorial
            // values; the pointer is hidden either way.
            bool result = ObjectManagerHub.Instance.TutorialManager.pTutorialValues.CheckCondition(closeCondition);
            if (!result)
            {
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(onCloseAndNoSuccess);
            }

            bookPointer.SetActive(false);
        }

        void OnCenterFinished()
        {
            GameObject centeredObject = centerOnChild.centeredObject;

            var button = centeredObject.GetComponentInChildren<UIAdvancedButton>();

            // The pointer is shown only while the panel is open, even if centering finishes at
            // another time.
            if(bookPanel.activeSelf)
            {
                bookPointer.SetActive(true);
                pointer.SetTarget(button.transform);
            }

        }

        void OnDragStarted()
        {
            bookPointer.SetActive(false);
        }

        void OnSkillEvent(SkillEvent e)
        {
            var type = e.Type;
            switch(type)
            {
                // Other event types fall through the switch without effect.
                case SKILL_EVENT_TYPE.UPGRADE:
                    bookPointer.SetActive(false);

                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);

                    foreach(ActionKey actionKey in onSuccessDeactivate )
                    {
                        ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(actionKey);
                    }

                    foreach (var actionKey in onUpgradesSucceeded)
                    {
                        ObjectManagerHub.Instance.TutorialManager.AddActiveKey(actionKey);
                    }

                    foreach (var set in onUpgradesSucceededSets)
                    {
                        ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(set);
                    }
                break;
            }
        }
    }
}
