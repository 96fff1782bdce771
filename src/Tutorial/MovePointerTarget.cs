/*
 * Cycles a tutorial action's pointer object through the UIButtons under a parent. It moves to the
 * next button every intervalTime seconds and wraps back to the first.
 */
using UnityEngine;

namespace Tutorial
{
    public class MovePointerTarget : MonoBehaviour
    {
        public TutorialAction tutorialAction;
        public Transform uiButtonsParent;
        public float intervalTime = 1;

        private UIButton[] uiButtons;
        private int index = -1;
        /// <summary>
        /// Negative infinity makes the first Update move the pointer at once.
        /// </summary>
        private float lastShowUIChangeInterval = float.NegativeInfinity;


        void Start()
        {
            this.uiButtons = uiButtonsParent.GetComponentsInChildren<UIButton>();
        }

		void OnEnable()
		{
            // Resetting to -1 makes the first move after enabling land on button 0. With three
            // buttons the order is 0, 1, 2, 0.
            this.index = -1;
		}

		private void Update()
        {
           if(lastShowUIChangeInterval + intervalTime <= Time.time)
           {
               this.OnInterval();
               this.lastShowUIChangeInterval = Time.time;
           }
        }

		void OnDisable()
		{
			CancelInvoke();
		}

		void OnInterval()
        {
            index++;
            if(index >= uiButtons.Length)
            {
                index = 0;
            }

            tutorialAction.pointObject.transform.position = uiButtons[index].transform.position;
        }

    }
}
