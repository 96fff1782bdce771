/*
 * Drives an on-screen virtual joystick from NGUI touch events, producing a direction vector for
 * movement and dispatching a short-swipe event on quick flicks. Awake caches the child sprites,
 * subscribes to UICamera press and drag callbacks, and computes the fixed anchor position in the
 * parent's local space from the active UI height and layout. OnPress binds a single touch ID to
 * the joystick, OnDrag turns that touch's movement into a clamped handle offset and the axis, and
 * the release path clears everything through DeactivateJoystick. Moveable mode places the stick
 * where the finger lands, while fixed mode keeps it at the anchor; the hint animation and dungeon
 * levels decide whether the sprites are visible.
 */
using System.Collections.Generic;
using System.Linq;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using UIManagement;
using UnityEngine;

namespace Game.UI
{
    public class TouchJoystick : MonoBehaviourWithDispatcher
    {
        /* Configuration Options */
        public Animation hintAnimation;
        public bool hintEnabled;

        private UISprite staticSprite, maskSprite, handleSprite;
        private Transform tr, handleTr;
        private Vector3 maskStartPos;
        /// <summary>
        /// Inverse of the layout multiplier (1.0, or 1/1.2 on LARGE_PHONE), used to convert
        /// virtual-unit distances into the scaled parent's space so the 48-unit clamp matches the
        /// enlarged sprites.
        /// </summary>
        private float movingCamScaleX = 1.0f;
        private GameObject mainParentGo;

        /* Keeps track of current click positions mapped by finger */
        private readonly Dictionary<int, Vector2> currentTouchPos = new Dictionary<int, Vector2>();
        private float lastTimeStamp;
        /// <summary>
        /// Touch ID that owns the joystick; -1 means no finger is bound, and only that finger's
        /// drag and release affect the stick.
        /// </summary>
        private int touchID = -1;
        private bool joystickActive;
        /// <summary>
        /// startPos is the press position in screen pixels, clickOffsetParentScaled is the same
        /// point in virtual UI units, and axis is the last normalized stick output.
        /// </summary>
        private Vector2 startPos, axis, clickOffsetParentScaled;
        /// <summary>
        /// Cleared by Pause so HandleGuiEvents rejects new presses and drags until Resume.
        /// </summary>
        private bool isHandling = true;
        private bool isMoveable = true;

        public bool IsMoveable
        {
            get
            {
                return this.isMoveable;
            }
            // Relies on tr and handleTr from Awake, so it must not be set before Awake runs; Start
            // applies the stored HUD setting through here.
            set
            {
                this.isMoveable = value;
                // Moveable mode hides the stick until a press places it; fixed mode shows it
                // (outside dungeons) and snaps it back to the anchor with a centred handle.
                if (this.isMoveable)
                {
                    this.Hide();
                    return;
                }
                if (!DungeonUtil.IsDungeonLevel())
                {
                    this.ShowIfHintNotActive();
                }

                this.tr.localPosition = this.maskStartPos;
                this.handleTr.localPosition = Vector3.zero;
            }
        }

        private void Awake()
        {
            this.tr = this.transform;
            this.mainParentGo = this.tr.Find("MainParent").gameObject;
            this.staticSprite = this.tr.Find("StaticSprite").GetComponent<UISprite>();
            this.maskSprite = this.tr.Find("InnerSprite").GetComponent<UISprite>();
            this.handleSprite = this.tr.Find("HandleSprite").GetComponent<UISprite>();
            this.handleTr = maskSprite.transform;

            UICamera.onDrag += this.OnDrag;
            UICamera.onPress += this.OnPress;

            // LARGE_PHONE enlarges the whole joystick by 1.2; every other layout keeps scale 1.
            var multiplierTablet = 1.0f;

            if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_PHONE) {
                multiplierTablet = 1.2f;
            }

            movingCamScaleX /= multiplierTablet;

            this.mainParentGo.transform.localScale = Vector3.one * multiplierTablet;

            var uiRootLink = ObjectManagerHub.Instance.DialogManager.currentUIRoot.GetComponent<UIRootMod>();
            var activeH = uiRootLink.activeHeight;
            // Screen width expressed in virtual units. Example: 1920x1080 screen with activeHeight
            // 720 gives 1920 * 720 / 1080 = 1280.
            var screenActiveW = Screen.width * (activeH / (float)Screen.height);

            // Starts at the bottom-left corner of the active area (the parent's origin is its
            // centre), then moves inward by half the static sprite size, enlarged by the layout
            // multiplier. With the 1280x720 example and a 200-wide sprite at scale 1, the anchor
            // goes from (-640, -360) to (-540, -260).
            this.maskStartPos = new Vector3(-screenActiveW / 2.0f, -activeH / 2.0f, 0.0f);
            this.maskStartPos.x += this.staticSprite.width * 0.5f / movingCamScaleX;
            this.maskStartPos.y += this.staticSprite.height * 0.5f / movingCamScaleX;

            // Extra margin in virtual units, tuned per layout and then scaled relative to a
            // 576-unit-high reference. Example: PHONE gives (90, 60), and with activeHeight 720
            // that becomes (112.5, 75).
            var offset = new Vector3(65.0f, 65.0f, 0.0f);
            if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_TABLET)
            {
                offset = offset + new Vector3(-20, -20);
            }
            else if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_PHONE)
            {
                offset = offset + new Vector3(-10, -10);
            }
            else if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.PHONE)
            {
                offset = offset + new Vector3(25, -5);
            }
            offset = offset * (activeH / 576.0f);

            Common.Util.Logger.Log($"ScreenW: {screenActiveW} | AvtiveHeight: {activeH}", LoggerCategory.DEBUG_SELBEDOR);
            this.maskStartPos = this.maskStartPos + offset;

            // isMoveable still holds its default true here, so the stick starts hidden until Start
            // applies the HUD setting.
            if (this.isMoveable || DungeonUtil.IsDungeonLevel())
            {
                this.Hide();
            } else {
                this.ShowIfHintNotActive();
                this.tr.localPosition = this.maskStartPos;
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            if (ObjectManagerHub.Instance != null)
            {
                if (ObjectManagerHub.Instance.HudSettings != null)
                {
                    IsMoveable = ObjectManagerHub.Instance.HudSettings.GetIsLayoutMovable();
                    Common.Util.Logger.Log("MainROOMovable: " + isMoveable, LoggerCategory.NO_CATEGORY);
                }
            }
        }

        private void OnDestroy()
        {
            UICamera.onDrag -= this.OnDrag;
            UICamera.onPress -= this.OnPress;
        }

        private bool HandleGuiEvents()
        {
            // True only while input is enabled and the touch is not over any UI widget
            // (hoveredObject is the fall-through object), so presses on buttons never move the
            // stick.
            return isHandling && UICamera.hoveredObject == UICamera.fallThrough;
        }

        /// <summary>
        /// Gets the user's intented direction
        /// </summary>
        /// <returns>The axis.</returns>
        public Vector2 GetAxis()
        {
            return this.axis;
        }

        private Vector3 ScreenToParentPos(Vector3 screenPos)
        {
            // Converts a screen pixel into the joystick parent's local space through the UI
            // camera, flattening z so the result can be assigned directly as a localPosition.
            Vector3 parentPos = new Vector3(screenPos.x, screenPos.y, 0.0f);
            parentPos = UICamera.mainCamera.ScreenToWorldPoint(parentPos);
            parentPos = this.tr.parent.InverseTransformPoint(parentPos);
            parentPos.z = 0.0f;
            return parentPos;
        }

        /// <summary>
        /// Called when one holds the finger on/off the screen
        /// </summary>
        /// <param name="pressed">If set to <c>true</c> pressed.</param>
        private void OnPress(GameObject go, bool pressed)
        {
            //check if an input is detected
            if (pressed)
            {
                if (this.HandleGuiEvents())
                {
                    //keep track of clickpositions, needed for multitouch support
                    this.currentTouchPos[UICamera.currentTouchID] = UICamera.currentTouch.pos;

                    //only proceed if touchId == -1
                    if (this.touchID == -1 && !this.joystickActive)
                    {
                        bool isClickInLeftHalf;
                        
                        if (ObjectManagerHub.Instance.HudSettings.IsRightHand) {
                            isClickInLeftHalf = Screen.width * 0.5 > UICamera.currentTouch.pos.x;
                        } else {
                            isClickInLeftHalf = Screen.width * 0.5f > UICamera.currentTouch.pos.x;
                        }

                        //check if this input is on the left side of the screen
                        if (isClickInLeftHalf)
                        {
                            // Timestamp and start point are used on release to decide whether the
                            // gesture was a short swipe.
                            lastTimeStamp = Time.realtimeSinceStartup;
                            startPos = UICamera.currentTouch.pos;
                            clickOffsetParentScaled = startPos * this.RelativeCamWidth;
                        }

                        // Fixed mode binds the touch, resets the stick to its anchor, and calls
                        // OnDrag immediately so the axis reflects the press position without
                        // waiting for movement.
                        if (!this.isMoveable)
                        {
                            //we need to be in the left half to wait for drag-sessions to end
                            //and set properties
                            if (UICamera.currentTouch.pos.x < Screen.width / 2)
                            {
                                this.touchID = UICamera.currentTouchID;
                                this.joystickActive = true;
                                this.StopAndResetAnimation();

                                this.tr.localPosition = this.maskStartPos;
                                this.handleTr.localPosition = Vector3.zero;
                                // OnDrag reads UICamera.currentTouch.pos and ignores both
                                // arguments, so null and zero are enough here.
                                this.OnDrag(null, Vector2.zero);
                            }
                        } else if (isClickInLeftHalf)
                        {
                            this.touchID = UICamera.currentTouchID;
                            this.joystickActive = true;
                            if (!DungeonUtil.IsDungeonLevel())
                            {
                                this.ShowIfHintNotActive();
                            }
                            this.StopAndResetAnimation();
                            // Moveable mode centres the whole stick under the finger and starts
                            // with the handle at rest.
                            this.tr.localPosition = ScreenToParentPos(startPos);
                            this.handleTr.localPosition = Vector3.zero;
                        }
                    }
                }
            }
            else
            {
                //figure out how long player hold
                Vector2 endPos = UICamera.currentTouch.pos;

                //keeping track of the amount of currently touched fingers
                bool wasPressed = this.currentTouchPos.Remove(UICamera.currentTouchID);

                // Only the release of the bound finger deactivates the stick; releases of other
                // fingers only remove their tracked position.
                if (this.touchID == UICamera.currentTouchID && this.joystickActive)
                {
                    this.DeactivateJoystick();
                    
                    var deltatime = Time.realtimeSinceStartup - this.lastTimeStamp;
                    // Displacement from press to release in virtual UI units. Example: start (100,
                    // 100), end (300, 100), factor 720/1080 gives a length of about 133, which is
                    // over 96, so a swipe fires if the hold lasted no more than 0.15 s.
                    var endPosNorm = endPos * this.RelativeCamWidth - this.clickOffsetParentScaled;

                    if (deltatime <= 0.15f)
                    {
                        if (endPosNorm.magnitude > 96.0f)
                        {
                            Dispatcher.Dispatch(new TouchJoystickEvent(TouchJoystickEventType.ShortSwipe, endPosNorm));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when dragging finger over screen
        /// </summary>
        /// <returns>The drag.</returns>
        private void OnDrag(GameObject go, Vector2 vec)
        {
            if (!this.HandleGuiEvents())
            {
                return;
            }

            if (UICamera.currentTouchID == this.touchID && this.joystickActive)
            {
                var relativeCamWidth = this.RelativeCamWidth;

                //the delta is just that..delta
                Vector2 v;
                // Moveable mode measures from the press point; fixed mode measures from the
                // anchor, so in fixed mode the stick reacts to where the finger is rather than how
                // far it has moved.
                if (this.isMoveable)
                {
                    Vector2 delta = UICamera.currentTouch.pos - this.startPos;
                    delta = delta * relativeCamWidth;
                    v = delta * movingCamScaleX;
                }
                else
                {
                    Vector2 delta = ScreenToParentPos(UICamera.currentTouch.pos);
                    delta = delta - new Vector2(this.maskStartPos.x, this.maskStartPos.y);
                    delta = delta * movingCamScaleX;
                    v = delta;
                }

                var delt = v;

                // Clamps the handle to a 48-unit radius while keeping its direction. Example: (60,
                // 80) has length 100 and becomes (28.8, 38.4).
                if (delt.magnitude > 48.0f)
                {
                    delt = delt * (48.0f / delt.magnitude);
                }

                this.handleTr.localPosition = new Vector3(delt.x, delt.y, 0.0f);
                this.NormalizeStickInput(delt);
            }
        }

        private void NormalizeStickInput(Vector2 stickDelta)
        {
            Vector2 stickInput = stickDelta;

            // Produces a direction scaled to a 0..1 strength. Example: (24, 0) becomes (0.5, 0),
            // and any length of 48 or more has strength 1. A zero delta gives a zero axis because
            // the normalized zero vector is zero.
            this.axis = stickInput.normalized * (Mathf.Min(stickInput.magnitude, 48.0f) / 48.0f);
        }

        private void DeactivateJoystick()
        {
            // Makes repeated calls harmless, for example when Pause runs while no finger is bound.
            if (!this.joystickActive)
            {
                return;
            }

            this.joystickActive = false;
            this.touchID = -1;
            this.axis = Vector2.zero;

            // Runs after joystickActive is cleared so that an enabled hint can restart; starting
            // the hint hides the sprites.
            this.SetHintEnabled(this.hintEnabled);
            if (this.isMoveable || DungeonUtil.IsDungeonLevel())
            {
                this.Hide();
            }
            else
            {
                this.handleTr.localPosition = Vector3.zero;
            }
        }

        public void SetHintEnabled(bool value)
        {
            this.hintEnabled = value;
            // The hint never plays while a finger is using the stick.
            if (this.hintEnabled && !this.joystickActive)
            {
                this.StartAnimation();
            }
            else
            {
                this.StopAndResetAnimation();
            }
        }


        private void StartAnimation()
        {
            this.hintAnimation.gameObject.SetActive(true);
            this.hintAnimation.Rewind();
            this.hintAnimation.Play();

            // Sprites are hidden while the hint plays; ShowIfHintNotActive keeps them hidden for
            // as long as the hint object is active.
            this.Hide();
        }
        private void StopAndResetAnimation()
        {
            // The hint object must be deactivated before the show call, because
            // ShowIfHintNotActive refuses to show the sprites while the hint is active in the
            // hierarchy.
            if (hintAnimation != null && hintAnimation.gameObject != null)
            {
                    hintAnimation.gameObject.SetActive(false);
            }

            if (!DungeonUtil.IsDungeonLevel())
            {
                this.ShowIfHintNotActive();
            }
        }

        public void Pause()
        {
            isHandling = false;
            DeactivateJoystick();
            Hide();
        }

        public void Resume()
        {
            isHandling = true;
            // Only fixed mode becomes visible again; moveable mode stays hidden until the next
            // press.
            if (!this.isMoveable)
            {
                if (!DungeonUtil.IsDungeonLevel())
                {
                    ShowIfHintNotActive();
                }
            }
        }

        private float RelativeCamWidth
        {
            get
            {
                var uiRootLink = ObjectManagerHub.Instance.DialogManager.currentUIRoot.GetComponent<UIRootMod>();
                // Number of virtual UI units per screen pixel, used to turn touch positions into
                // UI distances. Example: activeHeight 720 on a 1080-pixel-high screen gives 0.667.
                var relativeCamWidth = (float)uiRootLink.activeHeight / (float)Screen.height;
                return relativeCamWidth;
            }
        }

        private void ShowIfHintNotActive()
        {
            if (this.hintAnimation == null || this.hintAnimation.gameObject == null || !this.hintAnimation.gameObject.activeInHierarchy)
            {
                if (this.staticSprite != null)
                {
                    this.staticSprite.enabled = true;
                }
                if (this.maskSprite != null)
                {
                    this.maskSprite.enabled = true;
                }
                if (this.handleSprite != null)
                {
                    this.handleSprite.enabled = true;
                }
            }
        }

        private void Hide()
        {
            if (this.staticSprite != null)
            {
                this.staticSprite.enabled = false;
            }
            if (this.maskSprite != null)
            {
                this.maskSprite.enabled = false;
            }
            if (this.handleSprite != null)
            {
                this.handleSprite.enabled = false;
            }
        }

        public static void PauseByForce()
        {
            // Pauses the first joystick found under the current UI root; does nothing if there is
            // none.
            var touchJoystick = ObjectManagerHub.Instance.DialogManager.currentUIRoot.GetComponentInChildren<TouchJoystick>();
            if (touchJoystick != null)
            {
                touchJoystick.Pause();
            }
        }
    }
}
