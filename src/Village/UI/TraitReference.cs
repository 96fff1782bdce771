/*
 * Shows one family tree trait path as a panel: its current attribute sum, the next upgrade's value
 * and cost, a row of entry markers, and the special trait slot. SetTrait has to run before Start,
 * because Start subscribes to the tree it stores. After that, every family tree event and every
 * OnEnable calls UpdateState. UpdateState works out the panel State from upgrades spent and the
 * selected special trait, then refreshes labels, entries, buttons and toggled objects. The upgrade
 * button asks the FamilyTreeData on the root UI object to upgrade the path. The unlock button runs
 * the callback given to SetTrait.
 */
using UnityEngine;
using System.Collections.Generic;
using Village.Familytree;
using Common.Util;
using Common.Material;
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Common.UI;
using Common.UI.Manager;

namespace Village.UI
{
    public class TraitReference : MonoBehaviour
    {
        public UILabel currentSumLabel;
        public UILabel upgradeValueLabel;

        public UIButton upgradeButton;
        public UIButton unlockButton;

        public GameObject entryParent;

        public List<UISprite> backgrounds;
        public List<GameObject> fullGOs;
        public List<GameObject> fullAndSelectedGOs;
        public List<GameObject> disabledSelectedGOs;
        public UISprite selection;
        public UISprite connector;
        public List<UISprite> lightGlow;
        public List<UISprite> darkGlow;
        public List<UISprite> smallInnerGlow;
        public List<UISprite> mediumInnerGlow;
        public UISprite specialTraitIcon;
        public GameObject specialTraitFull;
        public GameObject specialTraitLocked;

        /// <summary>
        /// Gathered from entryParent's children; their array order decides which markers light up
        /// first.
        /// </summary>
        TraitEntry[] traitEntries;

        TraitPath cachedTrait;

        FamilyTree cachedFamilyTree;

        /// <summary>
        /// Written by CanUnlockSpecialTrait and read by UpdateTraitEntries, so the count is only
        /// current after a CanUnlockSpecialTrait call.
        /// </summary>
        private int cachedUpgradeCount;

        private TraitPathData cachedTraitProgress;

        private TraitPathBlueprint cachedTraitPath;

        private int gotUpgradeCountForPath;

        private SpecialTrait cachedSelectedSpecialTrait;

        public State state;

        private EventDelegate.Callback specialTraitCallback;

        /// <summary>
        /// Full means enough upgrades are spent for the special trait. Selected means not full, but
        /// the selected special trait belongs to this path.
        /// </summary>
        public enum State
        {
            Normal,
            Full,
            Selected
        }


        /// <summary>
        /// Order matters: InitEntries fills cachedTraitPath, which CanUnlockSpecialTrait reads
        /// inside UpdateState.
        /// </summary>
        public void SetTrait(TraitPath trait, FamilyTree tree, EventDelegate.Callback callback)
        {
            specialTraitCallback = callback;
            cachedFamilyTree = tree;
            cachedTrait = trait;

            // EventDelegate.Set replaces existing handlers, so calling SetTrait again does not
            // stack unlock handlers.
            EventDelegate.Set(unlockButton.onClick, TryToUnlockSpecialTrait);

            InitEntries();
            UpdateColors();
            UpdateState();
        }

        private void Start()
        {
            // cachedFamilyTree comes from SetTrait; the subscription is removed in OnDestroy.
            cachedFamilyTree.Dispatcher.AddListener<FamilyTreeEvent>(OnFamilyTreeEvent);

            EventDelegate.Set(upgradeButton.onClick, OnUpgradeCategory);
        }

        //Init all
        private void InitEntries()
        {
            cachedTraitPath = cachedTrait.GetBlueprint();

            traitEntries = entryParent.GetComponentsInChildren<TraitEntry>();
        }

        //Call if unlocking
        public virtual void UpdateState()
        {
            // OnEnable can fire before SetTrait; this guard makes that call do nothing.
            if (cachedTrait == null)
                return;

            // Full wins over Selected, because the selection check runs only when the state is
            // Normal.
            state = CanUnlockSpecialTrait() ? State.Full :
                              State.Normal;

            //Check Selected:
            if (state == State.Normal && cachedSelectedSpecialTrait != null)
            {
                if (cachedSelectedSpecialTrait.PathId == cachedTrait.GetPathId())
                {
                    state = State.Selected;
                }
            }

            // Passing 0f gives the current value; the label below passes the path's attribute
            // increase instead and prints it with a sign.
            var currentSum = AttributeUtil.GetTraitAttribute(cachedTrait, 0f);



            currentSumLabel.text = currentSum.GetFormattedValue();

            if (state != State.Full)
            {
                var upgrade = AttributeUtil.GetTraitAttribute(cachedTrait, cachedTrait.GetAttributeIncrease());
                upgradeValueLabel.text = upgrade.GetStringWithSignChar();
            }
            else
            {
                // A full path has no further increase, so the label shows the localized full text.
                upgradeValueLabel.text = LocaUtil.GetText(LocaKeys.KeyLabelFull);
            }


            // The cost is set in every state, even though UpdateButtons hides the upgrade button
            // when full.
            UIUtil.ShowCost(upgradeButton.gameObject, new Currency(CURRENCY_IDs.SOULS, cachedTrait.GetPriceOfNextUpgrade()));
            UpdateTraitEntries();
            UpdateButtons();
            UpdateGOs();
        }

        //Check if I can unlock the special trait and store them
        public bool CanUnlockSpecialTrait()
        {
            // Also caches the count for UpdateTraitEntries. For example, with 5 spent and
            // upgrades_needed_for_strait 5, this returns true.
            cachedUpgradeCount = cachedFamilyTree.FindFirstPathById(cachedTrait.GetPathId()).GetUpgradesSpent();

            return cachedUpgradeCount >= cachedTraitPath.upgrades_needed_for_strait;
        }

        /// <summary>
        /// Every tint comes from the path id. darkGlow and the special trait icon share the icon
        /// colour.
        /// </summary>
        private void UpdateColors()
        {
            foreach (var item in backgrounds)
            {
                item.color = TraitUtil.GetHeaderBgColor(cachedTrait.GetPathId());
            }

            foreach (var item in lightGlow)
            {
                item.color = TraitUtil.GetInnerFill(cachedTrait.GetPathId());
            }

            foreach (var item in darkGlow)
            {
                item.color = TraitUtil.GetIconColor(cachedTrait.GetPathId());
            }

            foreach (var item in smallInnerGlow)
            {
                item.color = TraitUtil.GetSmallInnerColor(cachedTrait.GetPathId());
            }

            foreach (var item in mediumInnerGlow)
            {
                item.color = TraitUtil.GetMediumInnerColor(cachedTrait.GetPathId());
            }


            selection.color = TraitUtil.GetSelectionColor(cachedTrait.GetPathId());
            connector.color = TraitUtil.GetConnectorColor(cachedTrait.GetPathId());
            specialTraitIcon.color = TraitUtil.GetIconColor(cachedTrait.GetPathId());
        }

        private void UpdateButtons()
        {
            upgradeButton.gameObject.SetActive(state != State.Full);
            // Exactly one of the upgrade and unlock buttons is visible at a time.
            unlockButton.gameObject.SetActive(!upgradeButton.gameObject.activeSelf);

            // The button is disabled when the inventory's currencies lack the amount of the path's
            // cost currency.
            UIUtil.SetButtonState(upgradeButton, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(cachedTrait.GetCost().id, cachedTrait.GetCost().amount) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
        }

        private void UpdateGOs()
        {
            // This works out to state != Normal, so these objects show for Full and for Selected.
            GameObjectUtil.SetActive(state != State.Normal ? true : state == State.Selected, fullAndSelectedGOs.ToArray());
            GameObjectUtil.SetActive(state == State.Full, fullGOs.ToArray());
            // Shown for Normal and Full, hidden only for Selected.
            GameObjectUtil.SetActive(state != State.Selected, disabledSelectedGOs.ToArray());

            specialTraitFull.SetActive(state == State.Full);

            // The locked marker is the exact opposite of the full marker.
            specialTraitLocked.SetActive(!specialTraitFull.activeSelf);
        }


        private void OnEnable()
        {
            UpdateState();

        }

        /// <summary>
        /// For example, with 5 entries, 2 upgrades spent and a state that is not Full, entries 0
        /// and 1 are Active and entries 2–4 are Inactive. When Full, every entry is FullActive.
        /// </summary>
        private void UpdateTraitEntries()
        {
            int count = 0;
            TraitEntry.State entryState = TraitEntry.State.Inactive;

            if (state == State.Full)
                entryState = TraitEntry.State.FullActive;

            for (int i = 0; i < traitEntries.Length; i++)
            {
                if (entryState != TraitEntry.State.FullActive)
                {
                    if (cachedUpgradeCount > count)
                    {
                        entryState = TraitEntry.State.Active;
                    }
                    else
                    {
                        entryState = TraitEntry.State.Inactive;
                    }
                }
                traitEntries[i].Set(entryState, cachedTrait.GetPathId());

                count++;
            }
        }

        public void OnUpgradeCategory()
        {
            // This method does not refresh the panel; refreshes arrive through OnFamilyTreeEvent.
            bool success = UIExtension.GetRootUIObject(this).GetComponent<FamilyTreeData>().GetData().TryUpgradePath(cachedTrait);
        }

        /// <summary>
        /// Any FamilyTreeEvent, whatever its kind, triggers a full refresh.
        /// </summary>
        private void OnFamilyTreeEvent(FamilyTreeEvent e)
        {
            UpdateState();
        }


        private void TryToUnlockSpecialTrait()
        {
            // Runs the callback stored by SetTrait.
            specialTraitCallback();
        }

        private void OnDestroy()
        {
            // The tree is null if SetTrait never ran, and then nothing was subscribed.
            if (cachedFamilyTree != null)
                cachedFamilyTree.Dispatcher.RemoveListener<FamilyTreeEvent>(OnFamilyTreeEvent);
        }

        public TraitPath GetTrait()
        {
            return cachedTrait;
        }

        public void SetSpecialTrait(SpecialTrait specialTrait)
        {
            cachedSelectedSpecialTrait = specialTrait;
            // The icon sprite is named by the trait's idString, so specialTrait must be non-null.
            specialTraitIcon.spriteName = specialTrait.idString;

            UpdateState();
        }
    }
}
