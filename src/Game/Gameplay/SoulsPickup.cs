using Common.Util;
using Common.ObjectManager;
using UnityEngine;
using System;
using Common.UI.Elements;
using Common.Item;
using Game.Core;

namespace Game.Gameplay
{
    /// <summary>
    /// A currency pickup for souls
    /// </summary>
    public class SoulsPickup : CurrencyPickup
    {
        [Tooltip("1.0 = position over enemy's head. 2.0 = end position at Souls display")]
        public AnimationCurve animationCurve;

        private Vector3 startPointCache;
        private Vector3 midPointCache;
        private Transform movePos;
        private Vector3 moveTarget;

        private Camera cameraCache;
        private Camera mainCameraCache;

        private float overmindAnimDuration;

        private IGlowableUIElement glowControl;

        protected override void InitData()
        {
            // Initialisation
            base.InitData(CURRENCY_IDs.SOULS, "UI.SOULS_AMOUNT");
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Cache the start point
            startPointCache = transform.position + new Vector3(0, 0, 0);

            // Cache a start point for the bezier curve calculation
            midPointCache = startPointCache + new Vector3(0f, 6f, 0f);

            // The UI camera locates the meter on screen. The main camera converts that spot back
            // into the world.
            cameraCache = UICamera.mainCamera;
            mainCameraCache = Camera.main;

            UpdateTargetPos();

            overmindAnimDuration = 0.0f;
        }

        /// <summary>
        /// This empty override keeps the base Update logic from running. All movement happens in
        /// LateUpdate.
        /// </summary>
        protected override void Update()
        {
        }

        void UpdateTargetPos()
        {
            // Get transform for where to send the energy to.
            if (movePos == null)
            {
                // The lookup repeats on every call until a container transform is found.
                movePos = ObjectManagerHub.Instance.DialogManager.GetPosition(moveToPosition);
            }

            if (glowControl == null
                || cameraCache == null
                || mainCameraCache == null
                || movePos == null)
            {
                // Glow not necessary.
                return;
            }

            // The meter's position is projected to viewport space and back into the world 15 units
            // in front of the main camera. The pickup therefore flies to where the meter appears
            // on screen.
            moveTarget = cameraCache.WorldToViewportPoint(movePos.position);
            moveTarget.z = 15f;
            moveTarget = mainCameraCache.ViewportToWorldPoint(moveTarget);
        }

        protected void LateUpdate()
        {
            if (GameManagerBase.PickupsAllowed)
            {
                //in some cases, Awake is called before the Overmind knows about the pickup.
                if(glowControl == null)
                {
                    // The meter lookup is retried every frame while it is missing.
                    glowControl = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<Common.UI.Dialogs.HeroViewModel>().soulsMeter.GetMeter(QuantityFacade.Type.Souls);
                }

                if(glowControl == null)
                {
                    // Instantly collects pickup.
                    OnCollectedTriggered();

                    Logger.LogWarning("Could not get glow control for souls overmind.", LoggerCategory.NO_CATEGORY);

                    // Instantly destroys.
                    GameObject.Destroy(this.gameObject);

                    return;
                }
            }

            // Nothing moves while the game is paused or pickups are disallowed.
            if (Time.timeScale == 0.0f
                || glowControl == null
                || !GameManagerBase.PickupsAllowed)
            {
                return;
            }

            // The curve needs at least one key. Its last key's time is the total duration: with
            // the last key at 1.5 s, progress grows by deltaTime / 1.5 each frame.
            float animDuration = animationCurve.keys[animationCurve.length - 1].time;

            //increase by deltaTime
            overmindAnimDuration = Mathf.Clamp01(overmindAnimDuration + Time.deltaTime / animDuration);

            Vector3 soulsPosVec3;

            UpdateTargetPos();

            if (movePos == null)
            {
                // While the target is missing, progress resets, so the flight restarts from the
                // beginning.
                overmindAnimDuration = 0.0f;
                return;
            }

            // Normalised progress is scaled back to curve time before the curve is sampled.
            float animCurveVal = animationCurve.Evaluate(overmindAnimDuration * animDuration);

            if (animCurveVal <= 1)
            {
                //Bezier until the Overmind position itself
                soulsPosVec3 = Vector3.Lerp(startPointCache, midPointCache, animCurveVal);
            }
            else
            {
                //Bezier from Overmind to Souls container position on screen (elevated)
                float animPartialVal = Mathf.Clamp01(animCurveVal - 1);
                // The control point sits 5 units above the mid point, 11 above the start, so the
                // second leg arcs upward before it drops to the meter.
                Vector3 finalPoint = midPointCache + new Vector3(0, 5.0f, 0);
                soulsPosVec3 = MathUtil.QuadraticBezier(midPointCache,
                    finalPoint,
                    moveTarget,
                    animPartialVal);
            }

            // The exact comparison works because progress is clamped. Destroy is deferred to the
            // end of the frame, so the position and glow below still apply.
            if (overmindAnimDuration == 1.0f)
            {
                OnCollectedTriggered();
                // pickup moved to Souls target
                GameObject.Destroy(this.gameObject);
            }

            // Glow rises as the pickup nears the target. At 5 units or more it is 0, at 2.5 units
            // it is 0.5, and at 0 it is 1.
            this.transform.position = soulsPosVec3;

            //each coin should light up Overmind step by step
            float glowAmount = 1.0f - Mathf.Clamp01(Vector3.Distance(moveTarget, soulsPosVec3) / 5.0f);

            bool showError = !FitsInventory();

            //show "buy more/unlock more" if we don't have enough space for souls or the owned souls reached the max.
            glowControl.IncreaseGlowTo(glowAmount, showError);
        }

        /// <summary>
        /// Left empty on purpose: collection happens only through OnCollectedTriggered in
        /// LateUpdate.
        /// </summary>
        protected override void OnTriggered(GameObject player)
        {

        }

        protected override void AddToUI()
        {

        }
    }
}
