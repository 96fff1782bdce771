/*
 * A Unity component that, on Start, opens the dialog of its configured DIALOG_TYPE through
 * UIExtension.ShowDialog, either at once or, when delay is set, after delayTime via Invoker.
 */
using UnityEngine;

namespace UIManagement
{
    public class UIDialogSpawner : MonoBehaviour
    {
        public DIALOG_TYPE dialog;
        public bool delay;
        public float delayTime;
        public bool overrideDelayInEditor;


        // Use this for initialization
        protected virtual void Start()
        {
            if (delay)
            {
                Invoker.Invoke(() => Open(), delayTime);
            }
            else
            {
                Open();
            }
        }

        void Open()
        {
            GameObject go = UIExtension.ShowDialog(this, dialog, gameObject);
        }
    }
}
