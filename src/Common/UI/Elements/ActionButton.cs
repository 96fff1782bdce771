/*
 * Drives in-game action buttons whose liquid fill shows a charge from 0 to 1, along with a widget
 * re-anchoring helper and animated meter containers. ActionButton reads FillAmount each frame to
 * place a fill handle, clip the liquid sprites and orbit the glow sprites. The FillAmount setter
 * toggles those sprites and calls SetEnabled, which ForceDisable can lock. While the button is
 * held and not force-disabled, it dispatches an ActionButtonEvent every frame, and a spawned
 * dialog releases the hold. The subclasses add a low-mana label swap and a pulsing glow at full
 * charge.
 */
using Common.EventManagement;
using Game.Skill;
using UnityEngine;

namespace Common.UI.Elements
{
    using EventManagement;
    using UI;

    public class ActionButton : InGameButtonWithIcon
    {
        /// <summary>
        /// Local height of the handle at full fill; Update clamps the handle to 0..this value and
        /// clips the liquids by whatever is left above it.
        /// </summary>
        public int maxFillHeight = 85;

        /// <summary>
        /// Starts empty so Awake and UpdateGlows can loop safely when there is no "Glows" child.
        /// </summary>
        protected UISprite[] iconSprites = new UISprite[0];

        /// <summary>
        /// Alpha of each glow as authored, by the same index as iconSprites; used as is at full
        /// charge and at 30% otherwise.
        /// </summary>
        protected float[] baseAlphas;

        private UIClippedSprite[] liquids;

        private UISprite liquidHandle;

        /// <summary>
        /// Phase in radians that Update advances; its sine is scaled by zero, so it leaves the
        /// handle position unchanged, as does fillHandleXMove.
        /// </summary>
        private float fillMove;

        private GameObject disabled;

        public int index = -1;

        private float fillHandleXMove = 0.8f;

        /// <summary>
        /// Starts at -1 so that FillAmount = 0 in Awake differs from it and runs the setter body.
        /// </summary>
        private float fillValue = -1f;

        private bool pressed;

        /// <summary>
        /// A random start angle, so that several buttons do not orbit their glows in step.
        /// </summary>
        protected float rotationOffset;

        /// <summary>
        /// Degrees per second, between 288 and 396.
        /// </summary>
        protected float rotationSpeed;
        /// <summary>
        /// When set, Update returns at once (no dispatch, no animation), and SetEnabled ignores
        /// calls that lack ignoreForceDisable.
        /// </summary>
        private bool forceDisabled;

        public bool Pressed
        {
            get { return this.pressed; }
        }

        /// <summary>
        /// Press callback; Update turns a held press into an event every frame.
        /// </summary>
        public void OnPress(bool isDown)
        {
            this.pressed = isDown;
        }

        /// <summary>
        /// Clears the hold so that a button hidden while held does not resume dispatching when
        /// shown again.
        /// </summary>
        private void OnDisable()
        {
            this.pressed = false;
        }

        protected override void Awake()
        {
            base.Awake();

            // The "Fill", "FillHandle" and "Disabled" children must exist: Transform.Find returns
            // null for a missing child, and the chained call would then throw.
            this.liquids = base.transform.Find("Fill").GetComponentsInChildren<UIClippedSprite>(true);

            this.liquidHandle = base.transform.Find("FillHandle").GetComponent<UISprite>();

            this.disabled = base.transform.Find("Disabled").gameObject;

            this.rotationOffset = UnityEngine.Random.Range(0, 360);
            this.rotationSpeed = 360f*UnityEngine.Random.Range(0.8f, 1.1f);


            var glowsTransform = base.transform.Find("Glows");

            if (glowsTransform)
            {
                this.iconSprites = glowsTransform.gameObject.GetComponentsInChildren<UISprite>(true);
            }

            // Sized to iconSprites, so it is empty when no glows were found.
            this.baseAlphas = new float[this.iconSprites.Length];
            for (int i = 0; i < this.iconSprites.Length; i++)
            {
                baseAlphas[i] = iconSprites[i].alpha;
            }



            // A press on the Disabled overlay still sets the pressed flag through OnPress.
            UIEventListener.Get(this.disabled).onPress += this.OnDisabledPress;

            this.disabled.SetActive(false);
            // Must come after liquids and liquidHandle are found, because the setter touches them;
            // it hides both.
            this.FillAmount = 0f;

            // Paired with the RemoveListener call in OnDestroy.
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(this.DialogSpawned);
        }

        private void DialogSpawned(DialogEvent e)
        {
            // Only Spawned events release the hold; other dialog events are ignored.
            if (e.EventType == DialogEventType.Spawned)
            {
                this.OnPress(false);
            }
        }

        private void OnDestroy()
        {
            // Guards against the dialog manager or its dispatcher already being gone at teardown;
            // ObjectManagerHub.Instance itself is not checked.
            if (ObjectManager.ObjectManagerHub.Instance.DialogManager != null &&
                ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher != null)
            {
                ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(this.DialogSpawned);
            }
        }


        protected virtual void Update()
        {
            if (this.forceDisabled)
            {
                return;
            }

            // Dispatches on every frame while held, not once per press.
            if (this.pressed)
            {
                this.Dispatcher.Dispatch(new ActionButtonEvent(this, this.index));
            }

            float newFillValue = this.FillAmount;

            // For example, a fill of 0.5 with maxFillHeight 85 gives a handle height of 42.5.
            float newLiquidHandlePos = newFillValue*this.maxFillHeight;

            // Two full cycles per second, wrapped into [0, 2π).
            this.fillMove = (this.fillMove + Time.deltaTime*Mathf.PI*2f*2f)%(Mathf.PI*2f);
            this.fillHandleXMove = (this.fillHandleXMove + Time.deltaTime*Mathf.PI*2f*2f)%(Mathf.PI*2f);



            newLiquidHandlePos = newLiquidHandlePos + (Mathf.Sin(this.fillMove)*0f) +
                                 (Mathf.Sin(this.fillHandleXMove)*0f);

            // Keeps the handle within 0..maxFillHeight even if FillAmount lies outside 0..1.
            newLiquidHandlePos = Mathf.Clamp(newLiquidHandlePos, 0f, this.maxFillHeight);

            this.liquidHandle.cachedTransform.localPosition = new Vector3(0f, newLiquidHandlePos, 0f);


            // The handle narrows near the bottom and top and is 114 wide in between. At a height
            // of 16, it is Lerp(50,114,0.5)=82. At a height of 85, (85-78)/34≈0.21 gives about
            // 101.
            var newWidth = 114f;
            if (newLiquidHandlePos <= 32)
            {
                newWidth = Mathf.Lerp(50f, 114f, newLiquidHandlePos / 32f);
            }
            else if (newLiquidHandlePos >= 78)
            {
                newWidth = Mathf.Lerp(114f, 50f, (newLiquidHandlePos - 78f) / 34f);
            }

            this.liquidHandle.width = Mathf.RoundToInt(newWidth);

            foreach (UIClippedSprite sprite in this.liquids)
            {
                // Clips the unfilled band off the top; a handle height of 42.5 out of 85 clips
                // 42.5 units.
                sprite.ClipTopLeft = new Vector2(0f, this.maxFillHeight - newLiquidHandlePos);
            }

            this.UpdateGlows();
        }

        protected virtual void UpdateGlows()
        {
            if (this.iconSprites.Length == 0)
            {
                return;
            }

            // Spreads the glows evenly; four glows sit 90° apart.
            float angleStep = 360f/this.iconSprites.Length;

            // Advances the shared orbit angle, wrapped at 360.
            this.rotationOffset = (this.rotationOffset + Time.deltaTime*this.rotationSpeed)%360;

            // Exact comparison: a fill of 0.999 counts as not full, so the glows stay at 30%
            // alpha.
            var full = (FillAmount == 1f);
            for (var i = 0; i < this.iconSprites.Length; i++)
            {
                var glow = this.iconSprites[i];

                // Each glow sits 5 units from the center, rotated by its slot angle plus the
                // shared offset.
                var glowLocalPosition = new Vector3(0f, 5f, 0f);
                var rotation = Quaternion.Euler(0f, 0f, i*angleStep + this.rotationOffset);

                glowLocalPosition = rotation*glowLocalPosition;

                glow.cachedTransform.localPosition = glowLocalPosition;


                if (full == true)
                {
                    glow.alpha = this.baseAlphas[i];
                }
                else
                {
                    glow.alpha = this.baseAlphas[i]*0.3f;
                }
            }

        }

        public float FillAmount
        {
            get { return this.fillValue; }
            set
            {
                // Assigning an unchanged value returns early, so setting the same value every
                // frame does not reset button states.
                if (this.fillValue == value)
                {
                    return;
                }

                this.fillValue = value;

                // Empty: hides the handle and the liquids, and leaves the collider and enabled
                // state as they were.
                if (this.fillValue == 0f)
                {
                    this.liquidHandle.enabled = false;

                    foreach (UIClippedSprite sprite in this.liquids)
                    {
                        sprite.enabled = false;
                    }
                }

                else if (this.fillValue == 1f)
                {
                    // Full: the liquids are shown and the handle is hidden. The button is enabled
                    // unless it is held; while held, only the button visuals return to Normal and
                    // the collider is left as is.
                    this.liquidHandle.enabled = false;
                    foreach (UIClippedSprite sprite in this.liquids)
                    {
                        sprite.enabled = true;
                    }
                    if (!pressed)
                    {
                        this.SetEnabled(true);
                    }
                    else
                    {
                        foreach (var b in this.buttons)
                        {
                            b.SetState(UIButtonColor.State.Normal, true);
                        }
                    }
                }
                else
                {
                    // Partial: shows the handle and liquids, then disables the button.
                    this.liquidHandle.enabled = true;

                    foreach (UIClippedSprite sprite in this.liquids)
                    {
                        sprite.enabled = true;
                    }

                    this.SetEnabled(false);

                    // Sets Disabled again explicitly, because SetEnabled returns early when the
                    // button is already disabled or force-disabled.
                    foreach (var b in this.buttons)
                    {
                        b.SetState(UIButtonColor.State.Disabled, true);
                    }

                }
            }
        }

        /// <summary>
        /// The BoxCollider's enabled flag on this object is the recorded state. A call matching it
        /// returns early without touching the overlay, buttons or liquids.
        /// </summary>
        public void SetEnabled(bool enabled, bool ignoreForceDisable = false)
        {
            if (this.forceDisabled && !ignoreForceDisable)
            {
                return;
            }

            var wasEnabled = this.GetComponent<BoxCollider>().enabled;

            if (wasEnabled == enabled)
            {
                return;
            }

            this.GetComponent<BoxCollider>().enabled = enabled;

            // The Disabled overlay is shown exactly when the button is disabled.
            this.disabled.SetActive(!enabled);


            foreach (var button in this.buttons)
            {
                if (enabled)
                {
                    button.SetState(UIButtonColor.State.Normal, true);
                }
                else
                {
                    button.SetState(UIButtonColor.State.Disabled, true);
                }
            }

            foreach (var liquid in this.liquids)
            {
                liquid.enabled = enabled;
            }

        }

        public void ForceDisable(bool disable)
        {
            this.forceDisabled = disable;
            // Passes ignoreForceDisable so that both locking and unlocking get past the gate.
            // Unlocking enables the button whatever the fill, until the next FillAmount change
            // sets it again.
            this.SetEnabled(!disable, true);
        }

        private void OnDisabledPress(GameObject go, bool state)
        {
            this.OnPress(state);
        }
    }

    /// <summary>
    /// Swaps the icon for a low-mana label while the player's mana is below the skill's cost.
    /// </summary>
    public class ActionButtonActiveSkill : ActionButton
    {
        public UILabel lowManaLabel;

        public Skill Action { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // lowManaLabel must be assigned; it starts hidden with localized text.
            this.lowManaLabel.enabled = false;

            this.lowManaLabel.text = Common.Util.LocaUtil.GetText("id_RESOURCE");
        }

        protected override void Update()
        {
            base.Update();

            if (this.GetPlayerCombatController() != null && this.Action != null)
            {
                // Strictly less than: mana equal to the cost counts as enough.
                if (this.GetPlayerCombatController().Mana < this.Action.GetManaCost())
                {
                    this.ShowLowManaWarning(true);
                }
                else
                {
                    this.ShowLowManaWarning(false);
                }
            }
            else
            {
                // With no combat controller or no skill, the warning stays hidden.
                this.ShowLowManaWarning(false);
            }
        }

        private void ShowLowManaWarning(bool show)
        {
            // The icon and the label are never shown together.
            this.icon.enabled = !show;
            this.lowManaLabel.enabled = show;
        }
    }

    public class ActionButtonUltimate : ActionButton
    {
        /// <summary>
        /// Optional, because every use is null-checked; chargedGlow, by contrast, must be assigned.
        /// </summary>
        public ParticleSystem particles;

        public UISprite chargedGlow;

        /// <summary>
        /// The authored alpha of chargedGlow, captured in Start and used as the peak of the pulse.
        /// </summary>
        private float normalGlowAlpha;

        private float chargedGlowFade;

        // Use this for initialization
        private void Start ()
        {
	        // The ratio of the dialog root's world x scale to a fixed reference value, used so the
	        // particles scale with the UI.
	        var pixelScale = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.DialogRoot.transform.lossyScale.x/0.002083333f;

            if (this.particles != null)
            {
                this.particles.transform.localScale = new Vector3(pixelScale, pixelScale, pixelScale);
            }

            this.normalGlowAlpha = this.chargedGlow.alpha;
            this.chargedGlow.alpha = 0f;
        }

        // Update is called once per frame
        protected override void Update ()
        {
            base.Update();

            if (this.FillAmount == 1f)
            {
                if (this.particles != null)
                {
                    this.particles.emissionRate = 10;
                }

                // The phase advances by 2 per second and wraps to [0,1), giving one pulse every
                // 0.5 s.
                this.chargedGlowFade = (this.chargedGlowFade + Time.deltaTime / 0.5f) % 1f;

                // Alpha = 0.5 − 0.5·cos(2π·phase^0.25). It is 0 at phase 0, peaks at 1 at phase
                // 0.0625 (since 0.0625^0.25 = 0.5), then fades slowly back to 0 at phase 1.
                var newGlowAlpha = 0.5f - (Mathf.Cos((Mathf.Pow(this.chargedGlowFade, 0.25f)) * Mathf.PI * 2f) * 0.5f);

                this.chargedGlow.alpha = this.normalGlowAlpha * newGlowAlpha;
            }
            else
            {
                if (this.particles != null)
                {
                    this.particles.emissionRate = 0;
                }

                // Resetting the phase makes the next full charge start its pulse from zero.
                this.chargedGlow.alpha = 0f;
                this.chargedGlowFade = 0f;
            }
        }
    }

    /// <summary>
    /// Re-anchors the center widget once in Awake according to alignment, moving anchors to a side
    /// of the target and mirroring their absolute offsets.
    /// </summary>
    public class AlignmentSwitch : MonoBehaviour
    {
        public UIWidget.Pivot alignment;

        public UIWidget center;

        private void Awake()
        {
            switch (this.alignment)
            {
                case UIWidget.Pivot.Top:
                    // Pins both horizontal edges to the target's horizontal middle, with offsets
                    // -1 and +1.
                    this.center.leftAnchor.Set(0.5f, -1);
                    this.center.rightAnchor.Set(0.5f, 1);
                    break;

                case UIWidget.Pivot.TopRight:
                    // Both offsets are read before either Set. Left 10 and right 50 become left
                    // -50 and right -10 against the right edge, which keeps the width at 40.
                    int hAbsolute = this.center.rightAnchor.absolute;
                    int lAbsolute = this.center.leftAnchor.absolute;
                    this.center.leftAnchor.Set(1, -hAbsolute);
                    this.center.rightAnchor.Set(1, -lAbsolute);
                    break;

                case UIWidget.Pivot.Left:
                    // Pins both vertical edges to the target's vertical middle.
                    this.center.topAnchor.Set(0.5f, -1);
                    this.center.bottomAnchor.Set(0.5f, 1);
                    break;

                case UIWidget.Pivot.Right:
                    this.center.topAnchor.Set(0.5f, -1);
                    this.center.bottomAnchor.Set(0.5f, 1);
                    hAbsolute = this.center.rightAnchor.absolute;
                    lAbsolute = this.center.leftAnchor.absolute;
                    this.center.leftAnchor.Set(1, -hAbsolute);
                    this.center.rightAnchor.Set(1, -lAbsolute);
                    break;

                case UIWidget.Pivot.BottomLeft:
                    // Mirrors the vertical offsets against the bottom edge, in the same way the
                    // right-edge case does horizontally.
                    hAbsolute = this.center.bottomAnchor.absolute;
                    lAbsolute = this.center.topAnchor.absolute;
                    this.center.topAnchor.Set(0, -hAbsolute);
                    this.center.bottomAnchor.Set(0, -lAbsolute);
                    break;

                case UIWidget.Pivot.Bottom:
                    this.center.leftAnchor.Set(0.5f, -1);
                    this.center.rightAnchor.Set(0.5f, 1);
                    hAbsolute = this.center.bottomAnchor.absolute;
                    lAbsolute = this.center.topAnchor.absolute;
                    this.center.topAnchor.Set(0, -hAbsolute);
                    this.center.bottomAnchor.Set(0, -lAbsolute);
                    break;

                case UIWidget.Pivot.BottomRight:
                    hAbsolute = this.center.rightAnchor.absolute;
                    lAbsolute = this.center.leftAnchor.absolute;
                    this.center.leftAnchor.Set(1, -hAbsolute);
                    this.center.rightAnchor.Set(1, -lAbsolute);
                    hAbsolute = this.center.bottomAnchor.absolute;
                    lAbsolute = this.center.topAnchor.absolute;
                    this.center.topAnchor.Set(0, -hAbsolute);
                    this.center.bottomAnchor.Set(0, -lAbsolute);
                    break;

                case UIWidget.Pivot.Center:
                    this.center.leftAnchor.Set(0.5f, -1);
                    this.center.rightAnchor.Set(0.5f, 1);
                    this.center.topAnchor.Set(0.5f, -1);
                    this.center.bottomAnchor.Set(0.5f, 1);
                    break;

                // Other pivots, such as TopLeft, leave the anchors unchanged.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Applies alignment and the animate flag to both meters. GetMeter checks the first meter
    /// before the second, so if both share a kind the first is returned, and it returns null when
    /// neither matches.
    /// </summary>
    public class AnimatedQuantityMeterContainerDouble : AnimatedQuantityMeterContainer
    {
        public QuantityMeter secondMeter;

        public GameObject[] lowerChains;

        public override void SetAlignment(FramedMeter.Alignment alignment)
        {
            this.meter.alignment = alignment;
            this.secondMeter.alignment = alignment;
        }

        public override void AnimateMetersWhenQuantityIncreases(bool animate)
        {
            this.meter.animateWhenQuantityIncreases = animate;
            this.secondMeter.animateWhenQuantityIncreases = animate;
        }

        public override QuantityMeter GetMeter(QuantityFacade.Type type)
        {
            if (this.meter.quantity.Kind == type)
            {
                return this.meter;
            }
            if (this.secondMeter.quantity.Kind == type)
            {
                return this.secondMeter;
            }

            return null;
        }
    }

    public class AnimatedQuantityMeterContainer : MonoBehaviour
    {
        public Animator animator;

        public AnimationClip showAnimation;

        public AnimationClip hideAnimation;

        public QuantityMeter meter;

        public GameObject[] chains;         // Top in case of double container

        /// <summary>
        /// When animated, the show clip plays from its start; otherwise it jumps to normalized time
        /// 1 on layer 0, its end.
        /// </summary>
        public void Show(bool animated = true)
        {
            if (animated)
            {
                animator.Play(showAnimation.name);
            }
            else
            {
                animator.Play(showAnimation.name, 0, 1);
                animator.StopPlayback();
            }
        }

        /// <summary>
        /// Mirrors Show using the hide clip.
        /// </summary>
        public void Hide(bool animated = true)
        {
            if (animated)
            {
                animator.Play(hideAnimation.name);
            }
            else
            {
                animator.Play(hideAnimation.name, 0, 1);
                animator.StopPlayback();
            }
        }

        public virtual void SetAlignment(FramedMeter.Alignment alignment)
        {
            this.meter.alignment = alignment;
        }

        public virtual void AnimateMetersWhenQuantityIncreases(bool animate)
        {
            this.meter.animateWhenQuantityIncreases = animate;
        }

        public virtual QuantityMeter GetMeter(QuantityFacade.Type type)
        {
            // meter.quantity must be non-null; a kind that does not match returns null.
            if (this.meter.quantity.Kind == type)
            {
                return this.meter;
            }
            return null;
        }
    }
}
