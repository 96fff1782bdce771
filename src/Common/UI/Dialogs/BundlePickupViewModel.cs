/*
 * Shows a dialog for a received bundle. InitViewModel reads a BundlePickupData through the IData
 * interface on the same object, then fills the headers and category. It also toggles an
 * inventory-full notice based on the Inventory collections, picks a 3D model, and hands Loot and
 * Inventory to the scroll view. Dismissing, by the OK button or back navigation, queues three
 * callbacks in a shared timing dictionary that Update advances each frame with unscaled time. The
 * counter runs first, then the loot is distributed and highlighted, and the dialog closes last.
 * The closingTriggered flag lets dismissal happen at most once.
 */
namespace Common.UI.Dialogs
{
    using Common.Item;
    using Common.Material;
    using Item = Common.Material.Item;
    using Common.ObjectManager;
    using Common.UI.Elements;
    using Common.UI.Manager;
    using Common.Util;
    using Game.Audio;
    using Game.Util;
    using System;
    using System.Collections.Generic;
    using UIManagement;
    using UnityEngine;

    #region data classes

    /// <summary>
    /// Input for the dialog. DistributeLoot compares Loot against Inventory by id or name to choose
    /// which HUD element glows. InitViewModel shows the inventory-full notice whenever Inventory
    /// holds anything.
    /// </summary>
    public class BundlePickupData
    {
        /// <summary>
        /// Returns a model to display, or null so that the next option is tried.
        /// </summary>
        public delegate GameObject RequestMesh();

        public ILoot Loot;
        public ILoot Inventory;
        public RequestMesh FallbackMeshRequest;
        public RequestMesh PrimaryMeshRequest;
        public string HeaderText;
        public string CategoryText;
    }
    #endregion data classes

    public class BundlePickupViewModel : ViewModel, IHistory
    {
        [SerializeField]
        public UIButton bnOkay;
        [SerializeField]
        public Transform bundleModelParent;
        [SerializeField]
        public List<UILabel> headers;
        [SerializeField]
        public UILabel category;
        [SerializeField]
        public ModelDisplay display;
        [SerializeField]
        public Animator animator;
        /// <summary>
        /// Null until InitViewModel reads it; every later step reads its Loot and Inventory and so
        /// expects a non-null value.
        /// </summary>
        private BundlePickupData currentBundleData = null;

        [SerializeField]
        public UIButton okButton;
        public UILabel inventoryFull;
        public UIWidget infoBox;
        public BoxCollider blocker;
        public BundleScrollView bundle;

        private GameObject currentModel;
        private bool closingTriggered;//used check if any user input has already caused the dialog to close

        /// <summary>
        /// Seconds of unscaled time after dismissal at which the counter, loot distribution and
        /// close fire; their ascending order fixes that sequence.
        /// </summary>
        private const float COUNTER_DELAY = 0.2f;
        private const float DISTRIBUTE_LOOT_DELAY = 0.4f;
        private const float CLOSE_DELAY = 1.3f;

        /// <summary>
        /// Maps each pending callback to the unscaled seconds elapsed since it was queued; an entry
        /// is removed once its callback has run.
        /// </summary>
        private Dictionary<EventDelegate.Callback, float> timings = new Dictionary<EventDelegate.Callback, float>();

        public override void InitViewModel()
        {
            // Quantity meters stay hidden while the dialog is open and are shown again in
            // DismissBundle.
            ObjectManagerHub.Instance.DialogManager.Quantities.Hide();

            currentBundleData = this.GetInterface<IData<BundlePickupData>>().GetData();

            // Without data the method returns before the OK button gets its DismissBundle handler
            // and before interaction is enabled.
            if (currentBundleData == null) return;

            EventDelegate.Add(okButton.onClick, DismissBundle);

            //populate all headers of the screen with the header text
            foreach (UILabel each in headers)
            {
                each.text = currentBundleData.HeaderText;
            }
            //set the category of the screen
            category.text = currentBundleData.CategoryText;

            //look for the existance of leftover loot types to determine the message
            //if nothing is left over, inventory full is not the message for the player
            if (currentBundleData.Inventory.GetCubelets().Count <= 0 &&
                currentBundleData.Inventory.GetCurrencies().Count <= 0 &&
                currentBundleData.Inventory.GetLootNames().Count <= 0 &&
                currentBundleData.Inventory.GetEquipables().Count <= 0
                )
            {
                // Clears the notice and disables its sprites; passing true to
                // GetComponentsInChildren also reaches inactive children.
                inventoryFull.text = string.Empty;
                foreach (UISprite eachToggle in inventoryFull.GetComponentsInChildren<UISprite>(true))
                {
                    eachToggle.enabled = false;
                }
            }
            //if there is at least some sort of leftover show the inventory full message
            else
            {
                inventoryFull.text = LocaUtil.Get("HP_Full");
                foreach (UISprite eachToggle in inventoryFull.GetComponentsInChildren<UISprite>(true))
                {
                    eachToggle.enabled = true;
                }
            }

            SelectedAppropriateModel();
            bundle.Setup(currentBundleData.Loot, currentBundleData.Inventory);
            bundle.UpdateDescription();

            //turn the screen into greyscale
            GameObject bg = gameObject;
            LightUtil.ConvertToGrey(bg);
            if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.WING_CHEST_DIALOG))//close wing chest
                ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.WING_CHEST_DIALOG, string.Empty);

            // Shows the info box, makes the OK button visible and clickable, and turns the blocker
            // collider off; dismissal applies the reverse.
            EnableUserInteraction(true);

            ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound(SoundEffectType.UIJingleItemReceived, Vector3.zero, SoundChannelType.UI, 0.2f);
        }

        /// <summary>
        /// Tries PrimaryMeshRequest, then FallbackMeshRequest, and only if both are absent or
        /// return null instantiates the tiered chest prefab from resources.
        /// </summary>
        private void SelectedAppropriateModel()
        {
            GameObject model = null;

            if (currentBundleData.PrimaryMeshRequest != null)
            {
                model = currentBundleData.PrimaryMeshRequest();
            }

            if ((model == null) && (currentBundleData.FallbackMeshRequest != null))
            {
                model = currentBundleData.FallbackMeshRequest();
            }

            if (model == null)
            {
                model = UnityEngine.Object.Instantiate(
                    ResourceUtil.Load<GameObject>("UI/Dialogs/BundlePickup/3d/Chest_Tiered", false)
                    ) as GameObject;
            }
            display.SetMesh(model, string.Empty);
        }

        #region input

        public void DismissBundle()
        {
            // Guards against a second call; without it timings.Add would throw on keys already
            // present.
            if (closingTriggered) return;

            closingTriggered = true;

            // Meters hidden in InitViewModel are shown again before DistributeLoot makes them
            // glow.
            ObjectManagerHub.Instance.DialogManager.Quantities.Restore();

            // Each callback starts at zero elapsed time; Update fires them at 0.2, 0.4 and 1.3
            // seconds.
            timings.Add(bundle.CountDown, 0f);
            timings.Add(DistributeLoot, 0f);
            timings.Add(DelayedClose, 0f);

            // Hides the OK button, removes its collider and enables the blocker collider for the
            // rest of the sequence.
            EnableUserInteraction(false);
        }

        #endregion input

        #region timing

        /// <summary>
        /// Polls each queued callback every frame; keys not in timings are skipped, so before
        /// dismissal nothing happens.
        /// </summary>
        void Update()
        {
            CheckTimeStamp(bundle.CountDown, COUNTER_DELAY);
            CheckTimeStamp(DistributeLoot, DISTRIBUTE_LOOT_DELAY);
            CheckTimeStamp(DelayedClose, CLOSE_DELAY);
        }

        #endregion timing

        #region internal helpers

        /// <summary>
        /// Compares the elapsed time read before this frame's delta is added, so a callback fires
        /// one frame after its time is reached. With 0.15 s frames and delta 0.2 it reads 0 (stores
        /// 0.15), then 0.15 (stores 0.3), then 0.3, which is at least 0.2, so it runs on the third
        /// frame. Unscaled time keeps the sequence running even when the time scale is zero.
        /// </summary>
        void CheckTimeStamp(EventDelegate.Callback key, float delta)
        {
            float timeStamp = 0;

            if (timings.TryGetValue(key, out timeStamp))
            {
                timings[key] += Time.unscaledDeltaTime;
                if (timeStamp >= delta)
                {
                    // The callback runs before its key is removed. Lookup works because delegates
                    // with the same target and method compare equal.
                    key();
                    timings.Remove(key);
                }
            }
        }

        void DelayedClose()
        {
            this.CloseDialogForObject(string.Empty);
        }

        /// <summary>
        /// Switches between interactive and locked. When locked, the button is faded to zero alpha,
        /// loses its collider, and the blocker collider is turned on.
        /// </summary>
        void EnableUserInteraction(bool enable)
        {
            infoBox.gameObject.SetActive(enable);
            UIUtil.SetButtonState(okButton, enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
            okButton.GetComponent<UIWidget>().alpha = enable ? 1f : 0f;
            okButton.GetComponent<BoxCollider>().enabled = enable;
            blocker.enabled = !enable;
        }
        #endregion internal helpers

        /// <summary>
        /// Runs 0.4 s after dismissal. For each looted currency, item and fragment it picks which
        /// HUD spot to glow, and only then hands all loot to the inventory manager. Example: looted
        /// gold found in Inventory with a different amount glows MAIL and the gold meter, the same
        /// amount glows only MAIL, and gold not found glows only the meter.
        /// </summary>
        void DistributeLoot()
        {
            //loot messages which didn't exist before are new
            List<Currency> currencies = currentBundleData.Loot.GetCurrencies();
            for (int i = 0; i < currencies.Count; i++)
            {
                Currency obtainedCur = currencies[i];

                bool hasInitialLoot = false;
                // Matches by id and stops at the first match.
                foreach (Currency each in currentBundleData.Inventory.GetCurrencies())
                {
                    //compare if the currency already existed
                    if (each.id == obtainedCur.id)
                    {
                        TriggerGlow(UIPositions.Positions.MAIL);
                        //if the amount differs then increase instead of showing it as new
                        if (each.amount != obtainedCur.amount)
                        {
                            TriggerMeter(obtainedCur.id);
                        }
                        hasInitialLoot = true;
                        break;
                    }
                }
                if (!hasInitialLoot)
                {
                    TriggerMeter(obtainedCur.id);
                }
            }

            //loot message which didn't exist before are new
            List<Item> items = currentBundleData.Loot.GetEquipables();
            // Items follow the currency pattern, but a differing amount or an unmatched id glows
            // INVENTORY instead of a meter.
            for (int i = 0; i < items.Count; i++)
            {
                Item obtainedItem = items[i];

                bool hasInitialLoot = false;
                foreach (Item each in currentBundleData.Inventory.GetEquipables())
                {
                    if (each.id == obtainedItem.id)
                    {
                        TriggerGlow(UIPositions.Positions.MAIL);
                        if (each.amount != obtainedItem.amount)
                        {
                            TriggerGlow(UIPositions.Positions.INVENTORY);
                        }
                        hasInitialLoot = true;
                        break;
                    }
                }

                if (!hasInitialLoot) TriggerGlow(UIPositions.Positions.INVENTORY);
            }

            //register if there is a new fragment
            List<string> fragments = currentBundleData.Loot.GetLootNames();
            for (int i = 0; i < fragments.Count; i++)
            {
                string obtainedFragment = fragments[i];

                // Fragments are matched by name: one absent from Inventory glows INVENTORY, one
                // present glows MAIL.
                if (!currentBundleData.Inventory.GetLootNames().Contains(obtainedFragment))
                {
                    TriggerGlow(UIPositions.Positions.INVENTORY);
                }
                else
                {
                    TriggerGlow(UIPositions.Positions.MAIL);
                }
            }

            // Integration comes after every glow and happens once per dialog, since DismissBundle
            // proceeds only once.
            ObjectManagerHub.Instance.InventoryManager.IntegrateLoot(currentBundleData.Loot);
        }

        /// <summary>
        /// Back navigation takes the same guarded path as the OK button.
        /// </summary>
        public void OnHistoryBack()
        {
            DismissBundle();
        }

        #region glow stuff

        /// <summary>
        /// Does nothing if the position is not registered or has no GlowFX beneath it.
        /// </summary>
        void TriggerGlow(UIPositions.Positions position)
        {
            Transform objToGlow = ObjectManagerHub.Instance.DialogManager.GetPosition(position);
            if (objToGlow != null)
            {
                GlowFX fx = objToGlow.GetComponentInChildren<GlowFX>();
                if (fx != null)
                {
                    fx.Glow();
                }
            }
        }
        void TriggerMeter(CURRENCY_IDs c)
        {
            // The cast from CURRENCY_IDs to QuantityFacade.Type relies on both enums sharing
            // numeric values; a missing meter is skipped.
            QuantityMeter meter = ObjectManagerHub.Instance.DialogManager.Quantities.GetMeter((QuantityFacade.Type)c);

            if (meter != null)
            {
                meter.GetInterface<IGlowableUIElement>().IncreaseGlowTo(1f, false);
            }
        }
        #endregion glow stuff
    }
}
