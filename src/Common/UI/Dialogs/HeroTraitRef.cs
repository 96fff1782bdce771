/*
 * Shows one hero trait row in one of two modes. SetData with level, id and a flag switches between
 * active and inactive objects and shows a description. SetData with an attribute drives the
 * training layout: it picks Active, Ready or Locked from the unlock status and the active hero's
 * level, then refreshes icons, labels, state objects and the gold cost. In the village the
 * training button runs an unlocker and re-evaluates the state when it finishes; elsewhere it shows
 * a popup.
 */
using Common.Info;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class HeroTraitRef : MonoBehaviour, IInfo
    {
        /// <summary>
        /// Active means unlocked; Ready means the hero level has reached the unlock level but the
        /// trait is not unlocked yet; Locked covers everything else.
        /// </summary>
        public enum State
        {
            Active,
            Ready,
            Locked
        }

        public UILabel traitType;

        public UILabel traitValue;

        public UILabel level;

        public UILabel levelNumber;

        public UILabel traitValueUnlock;

        /// <summary>
        /// Objects in each entry are shown only when that entry's state equals mState, so one
        /// object listed under several entries ends up with the last entry's setting.
        /// </summary>
        public List<GameObjectStates> states;

        public UIButton trainingButton;

        public List<UISprite> icons;

        private HeroTraitAttribute mAttribute;

        private HeroTraitUnlocker mUnlocker;

        private State mState;

        public GameObject activeGO;
        public GameObject inactiveGO;
        public UILabel skillDescription;

        private int traitId;
        private int heroLevel;
        private bool activeTrait;

        /// <summary>
        /// This overload never sets mAttribute, which is how GetInfoText tells the two modes apart.
        /// </summary>
        public void SetData(int heroLevel, int traitId, bool activeTrait) {
            this.traitId = traitId;
            this.heroLevel = heroLevel;
            this.activeTrait = activeTrait;
            UpdateData();
        }

        public int GetTraitId() {
            return traitId;
        }
        private void UpdateData() {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // row destroyed before this call is left untouched.
            if(this == null)
                return;

            activeGO.SetActive(activeTrait);
            inactiveGO.SetActive(!activeTrait);

            skillDescription.text = TraitUtil.DescriptionForHeroTrait(heroLevel, traitId);
        }

        public bool HasActiveTrait() {
            return activeTrait;
        }

        private void Awake()
        {
            if (this.trainingButton != null)
            {
                EventDelegate.Add(this.trainingButton.onClick, new EventDelegate.Callback(this.OnClickUnlockTraitButton));
            }
        }

        /// <summary>
        /// The success flag is ignored; the state is re-derived either way, which shows whatever
        /// the trait's unlock status now is.
        /// </summary>
        private void OnUnlockCompleted(bool success)
        {
            this.UpdateState();
        }

        public void SetData(HeroTraitAttribute attribute)
        {
            this.mAttribute = attribute;
            // A fresh unlocker for this trait id is made on each call, so the button always
            // unlocks the trait currently shown.
            this.mUnlocker = new HeroTraitUnlocker(this.mAttribute.Trait.id);
            this.UpdateState();
        }

        private void UpdateState()
        {
            this.SelectState();
            this.UpdateIcon();
            this.UpdateLabels();
            this.UpdateGOStates();
            this.UpdateButton();
        }

        /// <summary>
        /// For example, with the trait not yet unlocked and an unlock level of 5, a hero at level 5
        /// is Ready and one at level 4 is Locked.
        /// </summary>
        private void SelectState()
        {
            if (this.mAttribute.Trait.IsUnlocked())
            {
                this.mState = State.Active;
            }
            else if (ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetLevel() >= this.mAttribute.Trait.GetLevelToUnlock())
            {
                this.mState = State.Ready;
            }
            else
            {
                this.mState = State.Locked;
            }
        }

        private void UpdateIcon()
        {
            foreach (UISprite current in this.icons)
            {
                current.spriteName = this.mAttribute.Trait.GetTypeName();
            }
        }

        private void UpdateLabels()
        {
            this.traitType.text = this.mAttribute.Name;
            this.traitValue.text = this.mAttribute.GetFormattedValue();
            if (this.traitValueUnlock != null)
            {
                this.traitValueUnlock.text = this.traitValue.text;
            }
            // Both labels show the same unlock level, formatted as an amount and as a plain
            // integer.
            this.level.text = TextUtil.FormatAmountLabel(this.mAttribute.Trait.GetLevelToUnlock());
            this.levelNumber.text = TextUtil.FormatInteger(this.mAttribute.Trait.GetLevelToUnlock());
        }

        private void UpdateGOStates()
        {
            foreach (GameObjectStates current in this.states)
            {
                foreach (GameObject current2 in current.gameObjects)
                {
                    current2.SetActive(current.state == this.mState);
                }
            }
        }

        private void UpdateButton()
        {
            if (this.trainingButton != null)
            {
                // The unlock cost is shown in gold on the training button.
                UIUtil.ShowCost(this.trainingButton.gameObject, new Currency(CURRENCY_IDs.GOLD, this.mAttribute.Trait.GetUnlockCost()));
            }
        }

        /// <summary>
        /// A row shown for training (SetData with a trait id) tells that trait's description.
        /// </summary>
        public InfoData GetInfoText()
        {
            // When no attribute is set (the id mode), the text comes from hero level and trait id;
            // otherwise it is the attribute name with the localized type description.
            if (this.mAttribute == null)
            {
                return new InfoData(TraitUtil.DescriptionForHeroTrait(this.heroLevel, this.traitId));
            }
            return new InfoData(this.mAttribute.Name, this.mAttribute.Trait.GetLocalizedTypeDescription());
        }

        private void OnClickUnlockTraitButton()
        {
            // Unlocking is possible only while a village camera exists; otherwise a fixed level-up
            // popup with an Ok button appears instead.
            if (VillageCamera.GetInstance() != null)
            {
                CreateUtil.Create(this.mUnlocker, new CreateFinished(this.OnUnlockCompleted), null, base.gameObject);
            }
            else
            {
                PopUpUtil.ShowPopUp("LevelUp_Text_3", "LevelUp_Title_2", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
            }
        }
    }
}
