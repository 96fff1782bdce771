/*
 * Displays one trait path. SetTrait binds the path, collects the TraitEntry markers under
 * entryParent, applies the path colors and calls UpdateState. UpdateState writes the current and
 * next attribute values, the cost, the step markers, the button state, the special-trait progress
 * fill and the next locked special trait. UpdateState also runs on enable and on each
 * FamilyTreeEvent from the assigned tree, subscribed in Start and removed on destroy. The upgrade
 * button hands the path to the root UI's FamilyTreeData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Village.Familytree;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI;
using Common.Util;

namespace Village.UI {
    
    public class VisualTraitPath : MonoBehaviour {
        public UILabel currentSumLabel;
        public UILabel upgradeValueLabel;
        public UILabel pathHeaderLabel;
        public UILabel specialTraitHeaderLabel;
        public UIButton upgradeButton;
        public GameObject entryParent;
        public List<UISprite> backgrounds;
        public List<UISprite> lightGlow;
        public List<UISprite> darkGlow;
        public List<UISprite> smallInnerGlow;
        public List<UISprite> mediumInnerGlow;
        public UISprite specialTraitIcon;

        public FamilyTree tree;
        public UIClippedSprite specialTraitFill;
        public UILabel specialTraitIndex;

        private TraitEntry[] traitEntries;

        private TraitPath traitPath;

        public void SetTrait(TraitPath trait) {
            traitPath = trait;
            InitEntries();
            UpdateColors();
            UpdateState();
        }

        void Start() {
            tree.Dispatcher.AddListener<FamilyTreeEvent>(OnFamilyTreeEvent);
            upgradeButton.onClick.Add(new EventDelegate(UpgradePath));
        }

        void InitEntries() {
            traitEntries = entryParent.GetComponentsInChildren<TraitEntry>();
        }

        public virtual void UpdateState() {
            // OnEnable can run before SetTrait has bound a path, and in that case nothing is
            // updated.
            if (traitPath == null) return;
            // This is the progress within the current cycle toward the next special trait. For
            // example, 7 upgrades spent with 5 needed give 2.
            traitLevel = traitPath.GetData().upgrades_spent % traitPath.GetBlueprint().upgrades_needed_for_strait;
            FormattedAttributeBase currentSum = AttributeUtil.GetTraitAttribute(traitPath, 0);
            currentSumLabel.text = currentSum.GetFormattedValue();

            // The next value is the path's attribute at its increase, shown with a sign character
            // next to the current total.
            FormattedAttributeBase nextValue = AttributeUtil.GetTraitAttribute(traitPath, traitPath.GetAttributeIncrease());
            upgradeValueLabel.text = nextValue.GetStringWithSignChar();

            UIUtil.ShowCost(upgradeButton.gameObject, traitPath.GetCost());
            UpdateTraitEntries();
            UpdateButtons();

            // The clip offset from the top is the missing share of the height. With height 100,
            // level 2 and 5 needed: 100 - 100*2/5 = 60. The float cast keeps the division from
            // truncating.
            specialTraitFill.ClipTopLeft = new Vector2(0, specialTraitFill.height - (float)specialTraitFill.height * traitLevel / traitPath.GetBlueprint().upgrades_needed_for_strait);
            specialTraitFill.color = TraitUtil.GetOuterFill(traitPath.GetPathId());

            // Without a locked trait left, the icon, header and index are cleared.
            if (traitPath.HasLockedTrait()) {
                specialTraitIcon.spriteName = traitPath.GetNextLockedTrait().GetTypeName();
                specialTraitHeaderLabel.text = LocaUtil.GetText(traitPath.GetNextLockedTrait().GetTypeName());
                specialTraitIndex.text = TextUtil.FormatInteger(traitPath.GetNextLockedTrait().Index);
            } else {
                specialTraitIcon.spriteName = string.Empty;
                specialTraitHeaderLabel.text = string.Empty;
                specialTraitIndex.text = string.Empty;
            }
            if (pathHeaderLabel != null)
                pathHeaderLabel.text = traitPath.GetName();
        }

        public bool CanUnlockSpecialTrait() {
            return traitLevel >= traitPath.GetBlueprint().upgrades_needed_for_strait;
        }

        private void UpdateColors() {
            foreach (UISprite background in backgrounds) {
                background.color = TraitUtil.GetHeaderBgColor(traitPath.GetPathId());
            }
            foreach (UISprite light in lightGlow) {
                light.color = TraitUtil.GetInnerFill(traitPath.GetPathId());
            }
            foreach (UISprite dark in darkGlow) {
                dark.color = TraitUtil.GetIconColor(traitPath.GetPathId());
            }
            foreach (UISprite small in smallInnerGlow) {
                small.color = TraitUtil.GetSmallInnerColor(traitPath.GetPathId());
            }
            foreach (UISprite medium in mediumInnerGlow) {
                medium.color = TraitUtil.GetMediumInnerColor(traitPath.GetPathId());
            }
            // The icon and its index share the path's icon color, which is the same color the dark
            // glow sprites get.
            specialTraitIndex.color = specialTraitIcon.color = TraitUtil.GetIconColor(traitPath.GetPathId());
        }

        private void UpdateButtons() {
            UIButton upgradeButton = this.upgradeButton;
            // The button is enabled only while the currencies hold the path's cost amount.
            UIUtil.SetButtonState(upgradeButton, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(traitPath.GetCost().id, traitPath.GetCost().amount) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
        }

        /// <summary>
        /// UpdateState sets this field, and UpdateTraitEntries and CanUnlockSpecialTrait read it.
        /// </summary>
        private int traitLevel;

        void OnEnable() {
            UpdateState();
        }

        private void UpdateTraitEntries() {
            int prevLevel = 0;
            TraitEntry.State current = TraitEntry.State.Inactive;
            // Entries are walked in child order, and entry n is Active while traitLevel exceeds n.
            // For example, level 2 with four entries gives Active, Active, Inactive, Inactive.
            foreach (TraitEntry te in traitEntries) {
                if (current != TraitEntry.State.FullActive) {
                    if (traitLevel > prevLevel) {
                        current = TraitEntry.State.Active;
                    } else {
                        current = TraitEntry.State.Inactive;
                    }
                }
                te.Set(current, traitPath.GetPathId());
                prevLevel += 1;
            }
        }

        public void UpgradePath() {
            // The upgrade goes through the FamilyTreeData component on this view's root UI object.
            bool result = UIExtension.GetRootUIObject(this).GetComponent<Common.UI.Manager.FamilyTreeData>().GetData().TryUpgradePath(traitPath);
        }

        void OnFamilyTreeEvent(FamilyTreeEvent e) {
            UpdateState();
        }

        void OnDestroy() {
            // The check matters because tree is an assigned field that can be empty when this view
            // is destroyed.
            if (tree != null) {
                tree.Dispatcher.RemoveListener<FamilyTreeEvent>(OnFamilyTreeEvent);
            }
        }

    }
}
