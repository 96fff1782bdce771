/*
 * Shows the environment manager's flipUI setting in a toggle and writes toggle changes back to it.
 */
using UnityEngine;

using Common;


namespace Common.UI.Dialogs
{
	public class DebugDialogController : MonoBehaviour
	{
        public UIToggle flipUI;
        public UIToggle virtualStick;


		private bool _initialized;


		private void Awake()
		{
			if(flipUI != null)
			{
                flipUI.value = ObjectManager.ObjectManagerHub.Instance.environmentManager.flipUI;
            }
		}


		private void Start()
		{
			// Until this runs, ToggleFlipUI ignores calls, so seeding the toggle in Awake does not
			// write back.
			_initialized = true;
		}


        public void ToggleFlipUI()
        {
            if(_initialized)
            {
                ObjectManager.ObjectManagerHub.Instance.environmentManager.flipUI = flipUI.value;
            }
        }


        void OnDestroy()
        {

        }
	}
}
