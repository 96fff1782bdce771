/*
 * Drives a HUD panel of side buttons for mail, events, timed chests and highscores, plus a mail
 * counter and badges, a souls meter and the inventory button's name banner. Awake binds the souls
 * meter, subscribes to timed-chest and dialog events and sets both badges once. InitViewModel then
 * subscribes to registration, message and banner-state changes, wires the button clicks and runs
 * UpdateUIElements. UpdateUIElements uses the IsGated check on the player object to decide which
 * buttons show, and also refreshes the banner and the mail state. OnDestroy cancels the delayed
 * message effect and removes each subscription.
 */
using UnityEngine;
using Common.UI.Manager;
using Common.EventManagement;
using Common.UI.Elements;
using Game;
using Game.Audio;
using Common.Util;
using Common.Banner;
using Common.ObjectManager;
using Helpers;

namespace Common.UI.Dialogs
{
    public class HeroViewModel : ViewModel
    {
        public UILabel playerNameLabel;
        public string nameOverride;

        public UIButton mailButton;
        public UIButton eventButton;
        public UIButton chestButton;
        public UIButton highscoreButton;

        public UIGrid sideGrid;

        public UILabel mailCount;

        public GlowFX mailButtonGlow;
        public GameObject mailButtonInfoBadge;
        public GameObject banner;
        public InventoryButton inventoryButton;

        public InfoBadge chestBadge;

        /// <summary>The player's souls; souls picked up on a floor fly to it (SoulsPickup).</summary>
        public AnimatedQuantityMeterContainer soulsMeter;

        /// <summary>
        /// Last message count seen by ValidateMessageUpdateEffect; it starts at 0, so the first
        /// non-zero count counts as an increase.
        /// </summary>
        private int prevMessageCount = 0;


		#region UNITY CALLBACKS
        void Awake()
        {
            soulsMeter.meter.quantity = new QuantityFacade(QuantityFacade.Type.Souls);
            ObjectManagerHub.Instance.TimedChestManager.Dispatcher.AddListener<TimedChestEvent>(CheckTimedChests);
            ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialog);
            // Sets both badges at once, so they are right before any message or chest event
            // arrives.
            TriggerInfoBadge();
            CheckTimedChests();
        }
		#endregion

        #region init
        public override void InitViewModel()
        {
            // Each registration event from CombatStatus triggers a new check of which buttons are
            // visible.
            ObjectManagerHub.Instance.CombatStatus.dispatcher.AddListener<RegistrationEvent<GameObject>>(OnRegistration);
            ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(OnMessage);
            EventDelegate.Add(mailButton.onClick, OnMailClicked);
            EventDelegate.Add(eventButton.onClick, OnEventClicked);
            EventDelegate.Add(chestButton.onClick, OnChestClicked);
            EventDelegate.Add(highscoreButton.onClick, OnHighscoreClicked);

            // The event button also follows banner loading, which can finish after this setup.
            ObjectManagerHub.Instance.BannerManager.OnBannerStateChanged += OnEventBannerReady;
            UpdateUIElements();
        }
        #endregion

        #region events
        private void OnRegistration(RegistrationEvent<GameObject> e)
        {
            UpdateUIElements();
        }
        #endregion

        #region UI events
        private void OnMailClicked() {
            GameObject o = UIExtension.ShowDialog(this, DIALOG_TYPE.MESSAGES, gameObject);
        }

        private void OnChestClicked() {
            GameObject o = UIExtension.ShowDialog(this, DIALOG_TYPE.TIMED_CHEST_DIALOG, gameObject);
        }

        private void OnHighscoreClicked() {
            // The highscore dialog gets its own data object with a fresh loader and showPopup set.
            HighscoreData data = new HighscoreData();
            data.loader = new HighscoreLoader();
            data.showPopup = true;
            GameObject o = UIExtension.ShowDialog<HighscoreDataComponent, HighscoreData>(this, DIALOG_TYPE.HIGHSCORE_DIALOG, data, gameObject);
        }

        public void OnEventClicked() {
            ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.EventButton, null, true);
        }
        #endregion

        #region Events
        private void UpdateUIElements()
        {
            // The buttons' parent containers are toggled rather than the buttons themselves, so
            // the grid can lay them out.
            mailButton.transform.parent.gameObject.SetActive(ObjectChecks.IsGated(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey));
            // Chest and highscore copy the mail container's activeSelf, so the mail container must
            // be set first.
            chestButton.transform.parent.gameObject.SetActive(mailButton.transform.parent.gameObject.activeSelf);
            highscoreButton.transform.parent.gameObject.SetActive(mailButton.transform.parent.gameObject.activeSelf);
            // The event button needs both the gate check and a loaded EventButton placement.
            eventButton.transform.parent.gameObject.SetActive((ObjectChecks.IsGated(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey)
                                                               && ObjectManagerHub.Instance.BannerManager.IsPlacementLoaded(BannerPlacement.EventButton)));
            // Lays the grid out again after its children may have changed state.
            sideGrid.Reposition();

            inventoryButton.UpdateBanner();
            // Called with no event so the mail count and badge are refreshed here as well.
            OnMessage();
        }

        private void OnHeroChanged(HeroChangedEvent e)
        {
            UpdateUIElements();
        }

        private void OnMessage(MessageEvent e = null)
        {
            // Counts every message in the collection, read or unread.
            int count = ObjectManagerHub.Instance.MessageManager.GetMessages().Count;

            TriggerInfoBadge();
            mailCount.text = TextUtil.FormatInteger(count);
        }

        private void CheckTimedChests(TimedChestEvent e = null)
        {
            // Attention when an active chest is available, otherwise no badge.
            chestBadge.SetState(ObjectManagerHub.Instance.TimedChestManager.IsActiveChestAvailable() ? InfoBadge.State.Attention : InfoBadge.State.None);
        }

        private void ValidateMessageUpdateEffect(int count)
        {
            // When the gate check fails, it returns before prevMessageCount is updated.
            if(!ObjectChecks.IsGated(Game.Core.GameManagerBase.GetInstance(), NullValues.DefaultKey)){ return; }
            // With prevMessageCount 2 and count 3 the effect is scheduled one second later; if
            // count then drops to 1, nothing plays and 1 is stored.
            if(prevMessageCount < count)
            {
                Invoker.Invoke(ShowMessageUpdateEffect, 1f);
            }
            prevMessageCount = count;
        }

        private void TriggerInfoBadge()
        {
            // Cleared first so the badge stays off when there are no messages or all are read; the
            // loop stops at the first unread one.
            mailButtonInfoBadge.SetActive(false);
            foreach(var item in ObjectManagerHub.Instance.MessageManager.GetMessages().Values)
            {
                if (!item.IsRead())
                {
                    mailButtonInfoBadge.SetActive(true);
                    break;
                }
            }
        }

        private void ShowMessageUpdateEffect()
        {
            ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound(SoundEffectType.UIJingleMessageReceived, Vector3.zero, SoundChannelType.UI, 0.5f);
            mailButtonGlow.Glow();
        }
        
        private void OnDestroy()
        {
            // Cancels a pending delayed effect so it cannot run after this object is destroyed.
            Invoker.CancelInvoke(ShowMessageUpdateEffect);

            // Each manager and dispatcher is null-checked before a listener is removed, because
            // the hub's managers may already be gone at teardown.
            if(ObjectManagerHub.Instance.CombatStatus != null)
            {
                if(ObjectManagerHub.Instance.CombatStatus.dispatcher != null)
                {
                    ObjectManagerHub.Instance.CombatStatus.dispatcher.RemoveListener<RegistrationEvent<GameObject>>(OnRegistration);
                }
            }
            if(ObjectManagerHub.Instance.MessageManager != null)
            {
                if(ObjectManagerHub.Instance.MessageManager.Dispatcher != null)
                {
                    ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(OnMessage);
                }
            }
            if(ObjectManagerHub.Instance.TimedChestManager != null)
            {
                ObjectManagerHub.Instance.TimedChestManager.Dispatcher.RemoveListener<TimedChestEvent>(CheckTimedChests);
            }

            if(ObjectManagerHub.Instance.DialogManager != null)
            {
                ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialog);
            }

            if (ObjectManagerHub.Instance.BannerManager != null)
            {
                ObjectManagerHub.Instance.BannerManager.OnBannerStateChanged -= OnEventBannerReady;
            }
        }
        #endregion

        private void OnDialog(DialogEvent e)
        {
            // Reacts only to destroyed dialogs, and only to the username dialog, because the
            // banner shows the username.
            if(e.EventType != DialogEventType.Destroyed) { return; }
            if(e.GetDialogType() == DIALOG_TYPE.SET_USERNAME_DIALOG)
            {
                inventoryButton.UpdateBanner();
            }
        }

        private void OnEventBannerReady(BannerPlacement placement, bool ready)
        {
            if (placement != BannerPlacement.EventButton) { return; }
            if (!ObjectChecks.IsGated(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey)) { return; }
            // This toggles the button object itself, while UpdateUIElements toggles its parent
            // container.
            eventButton.gameObject.SetActive(ready);
        }
    }
}
