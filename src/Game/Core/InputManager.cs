/*
 * Gathers player input into one world-space movement vector each frame and answers button queries
 * from keyboard bindings and on-screen action buttons. Start finds or creates the touch joystick
 * under the first HUD slot and subscribes to its events, and OnDestroy unsubscribes. Update clears
 * the vector and then, unless paused or in the tutorial, adds the joystick axis and platform
 * inputs through ProcessAxis, which rotates screen-relative input by the camera's yaw. Pause,
 * Resume and SetTutorialPause share two flags that gate both the movement vector and the button
 * getters. A short swipe on the joystick turns the player to face the swipe direction.
 */
using UnityEngine;
using Common.Dungeon;
using Common.Util;
using Game.AI;
using Game.Core.Attacks;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Elements;
using Game.UI;

namespace Game.Core
{
    public class InputManager : MonoBehaviour
    {
        public static float DeadZone = 0.0f;
        private TouchJoystick touchJoystick;
        /// <summary>
        /// Pause clears this and Resume sets it. While it is false, Update leaves the axis at zero
        /// and both button getters return false.
        /// </summary>
        private bool joystickProcessingActive = true;
        /// <summary>
        /// Set only through SetTutorialPause. It stops axis gathering in Update and keeps Resume
        /// from resuming the joystick, but the button getters do not check it.
        /// </summary>
        private bool inTutorial = false;

        /// <summary>
        /// Rebuilt from zero in every Update, so GetWorldSpaceAxis reports only the sum gathered in
        /// the latest frame.
        /// </summary>
        private Vector3 axisInWorldSpace = Vector3.zero;

        /// <summary>
        /// One slot for each of the five keyboard bindings below. A slot left null falls back to
        /// the keyboard alone.
        /// </summary>
        private ActionButton[] actionButtons = new ActionButton[5];

        private string[] actionButtonKeys =
        {
            "KeyboardActionButton1",
            "KeyboardActionButton2",
            "KeyboardActionButton3",
            "KeyboardActionButton4",
            "KeyboardActionButton5"
        };

        /// <summary>
        /// There is no on-screen slot for potions, so GetPotionButton reads only this keyboard
        /// binding.
        /// </summary>
        private string[] potionButtonKeys =
        {
            "KeyboardPotionButton1",
        };

        /// <summary>
        /// Only ShortSwipe events are handled. The event position is used as a screen-space
        /// direction, turned into world space by the camera's yaw, and the player faces it if a
        /// player object exists.
        /// </summary>
        private void OnTouchJoystickEvent(TouchJoystickEvent e) {
            if (e.EventType == TouchJoystickEventType.ShortSwipe) {
                Vector2 axisXY = e.Position;
                Vector3 axisXYZ = ScreenToWorldDirection(axisXY);
                
                if (PlayerExtension.GetPlayerObject(this) != null) {
                    PlayerExtension.GetPlayerObject(this).GetComponent<PlayerController>().LookAt(axisXYZ, true);
                }
            }
        }
        public int NumActionButtons
        {
            get
            {
                return actionButtonKeys.Length;
            }
        }

        public int NumPotionButtons
        {
            get
            {
                return potionButtonKeys.Length;
            }
        }

        /// <summary>
        /// Indices past the last binding are logged and answered false; the index must not be
        /// negative. A held keyboard binding wins. Otherwise the registered button's Pressed state
        /// is used, so for index 2 with the key up and a pressed button the result is true.
        /// </summary>
        public bool GetActionButton(int index)
        {
            if (index >= actionButtonKeys.Length)
            {
                string log = string.Format("actionbuttons has no index {0}", index);
                Debug.LogError(log);
                return false;
            }

            if (!joystickProcessingActive)
            {
                return false;
            }

            bool result;
            bool input  = Input.GetButton(actionButtonKeys[index]);

            if (input)
            {
                result  = true;
            }
            else if (actionButtons[index] != null)
            {
                result  = actionButtons[index].Pressed;
            }
            else
            {
                result  = false;
            }

            return result;
        }

        public bool GetPotionButton(int index)
        {
            if (index >= potionButtonKeys.Length)
            {
                string log = string.Format("potionbuttons has no index {0}", index);
                Debug.LogError(log);
                return false;
            }

            if (!joystickProcessingActive)
            {
                return false;
            }

            bool result = Input.GetButton(potionButtonKeys[index]);
            return result;
        }

        public Vector3 GetWorldSpaceAxis()
        {
            return axisInWorldSpace;
        }

        /// <summary>
        /// The bound is the five-slot array, which matches the five key names. Passing null clears
        /// a slot back to keyboard only.
        /// </summary>
        public void SetActionButton(ActionButton ab, int index)
        {
            if (index >= actionButtons.Length)
            {
                string log = string.Format("actionbuttons has no index {0}", index);
                Debug.LogError(log);
                return;
            }

            actionButtons[index] = ab;
        }

        /// <summary>
        /// An existing TouchJoystick child of the HUD slot is reused, so only one joystick lives
        /// there. Otherwise the prefab is instantiated and parented to the slot. Update and
        /// OnDestroy both rely on touchJoystick having been set here.
        /// </summary>
        void Start()
        {

            Transform joysticks = ObjectManagerHub.Instance.DialogManager.GetHudSlotOne().transform;
            Transform joystickT = joysticks.Find("TouchJoystick");
            GameObject touchJoystickGO;
            if (joystickT == null) {
                touchJoystickGO = GameObject.Instantiate(ResourceUtil.Load<GameObject>("Prefabs/TouchJoystick", false)) as GameObject;
                touchJoystickGO.transform.parent = joysticks;
                GameObjectUtil.InitializeObject(touchJoystickGO.transform);
            } else {
                touchJoystickGO = joystickT.gameObject;
            }
            touchJoystick = touchJoystickGO.GetComponent<TouchJoystick>();
            touchJoystick.Dispatcher.AddListener<TouchJoystickEvent>(OnTouchJoystickEvent);
        }
        void OnDestroy() {
            touchJoystick.Dispatcher.RemoveListener<TouchJoystickEvent> (OnTouchJoystickEvent);
        }

        void Update()
        {
            // Clearing first means a paused or tutorial frame reports no movement instead of the
            // previous frame's sum.
            axisInWorldSpace = Vector3.zero;

            if (!joystickProcessingActive)
            {
                return;
            }
            
            if (inTutorial)
            {
                return;
            }

            Vector2 axis;
            // Both branches read the touch joystick. Mobile platforms add the input axes here;
            // the others read them, with the keyboard shortcuts, in KeyboardControls, and only
            // while the player is alive.
            // Sources are summed, not normalised, so the magnitude can exceed 1 when several
            // inputs are active at once.
            switch(Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    axis = touchJoystick.GetAxis();
                    ProcessAxis(axis.x, axis.y);
                    JoystickProcessing();
                break;
                
                default:
                    axis = touchJoystick.GetAxis();
                    ProcessAxis(axis.x, axis.y);
                    KeyboardControls();
                break;
            }
        }

        private void JoystickProcessing()
        {
            ProcessAxis(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }

        /// <summary>
        /// Flags the current activity's dungeon as cheated, if there is one.
        /// </summary>
        public static void IsCheating()
        {
            DungeonInstance dungeonInstance = ObjectManagerHub.Instance.currentActivity.mDungeon;
            if (dungeonInstance != null)
            {
                if (dungeonInstance != null)
                {
                    dungeonInstance.Cheater();
                }
            }
        }

        /// <summary>
        /// Maps (x, y) onto the XZ plane and turns it about world up by the camera's yaw, so
        /// pushing up moves away from the camera. With yaw 90 and input (0, 1), the result is (1,
        /// 0, 0). A zero input skips the rotation and stays zero.
        /// </summary>
        private Vector3 ScreenToWorldDirection(Vector2 axis)
        {
            Vector3 movedir = new Vector3(axis.x, 0, axis.y);

            if (movedir.magnitude > 0) {
                movedir = Quaternion.AngleAxis(Camera.main.transform.rotation.eulerAngles.y, Vector3.up) * movedir;
            }

            return movedir;
        }

        private void ProcessAxis(float x, float y)
        {   
            // Adds to the frame's sum rather than replacing it, so touch, axes and keyboard
            // combine.
            axisInWorldSpace += ScreenToWorldDirection(new Vector2(x, y));
        }

        /// <summary>
        /// inTutorial is set before Pause or Resume runs because Resume checks it. Ending the
        /// tutorial therefore reaches touchJoystick.Resume.
        /// </summary>
        public void SetTutorialPause(bool value)
        {
            inTutorial = value;

            if (value)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }

        public void Pause()
        {
            joystickProcessingActive = false;

            // The null check covers calls made before Start has found the joystick.
            if (touchJoystick != null)
            {
                this.touchJoystick.Pause();
            }
        }

        /// <summary>
        /// During the tutorial this re-enables the button getters, but the joystick stays paused
        /// and Update still returns early until SetTutorialPause(false).
        /// </summary>
        public void Resume()
        {
            this.joystickProcessingActive = true;

            if (this.inTutorial)
            {
                return;
            }

            if (this.touchJoystick != null)
            {
                this.touchJoystick.Resume();
            }
        }

        public TouchJoystick GetTouchJoystick()
        {
            return touchJoystick;
        }

        /// <summary>
        /// Runs only off mobile, after the touch joystick axis has already been added. Escape
        /// quits, and 8, 9 and 0 set low, medium and high quality.
        /// </summary>
        void KeyboardControls()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }

            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                QualityManager.SetLowQuality();
            }

            if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                QualityManager.SetMediumQuality();
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                QualityManager.SetHighQuality();
            }

            if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                // 7 opens the intro dialog with this object passed to it.
                GameObject dialogObject = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.INTRO_DIALOG, this.gameObject, true, string.Empty, false);
            }
            
            if (PlayerExtension.GetPlayerCombatController(this) != null)
            {
                if (PlayerExtension.GetPlayerCombatController(this).IsAlive())
                {
                    ProcessAxis(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                }   
            }
        }
    }
}
