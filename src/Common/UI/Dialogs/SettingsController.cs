/*
 * Drives a settings panel: it loads stored client settings into four toggles, writes each toggle
 * change back through ObjectManagerHub's ClientVariables, and shows or hides buttons by platform,
 * login type and config. Settings reach the toggles twice: once when the client variables fetch
 * event fires, and again each time the object is enabled. A toy event listener keeps the
 * switch-account label in step with the current login type. Button clicks are forwarded to hub
 * services that show dialogs, the login UI, achievements or the title screen.
 */
using System;
using UnityEngine;
using Common;
using Common.UI;
using Common.UI.Dialogs;
using Common.Util;
using Common.UI.Elements;
using Common.ObjectManager;
using Common.Settings;

namespace Common.UI.Dialogs
{
	public class SettingsController : MonoBehaviour
	{
		#region public members
		
		public Common.UI.Elements.ButtonToggle music;
		public Common.UI.Elements.ButtonToggle sound;
		public Common.UI.Elements.ButtonToggle joystick;
        public Common.UI.Elements.ButtonToggle chatNotification;
		public UIButton toy;
		public UIButton clearDevice;
		public UIButton switchAccount;
		public UIButton redeemCoupon;
		public UILabel switchAccountLabel;
		public UILabel npsn;
		public UILabel npsnCaption;
        public UIButton googleLogOut;
        public UIButton goggleAchievements;
        public UIButton gameCenter;
        public ChatNotification notification;
				
		#endregion
		
		#region private methods
		
		/// <summary>
		/// Wires every listener the panel needs. OnDestroy undoes the toggle subscriptions and the
		/// two dispatcher listeners added here.
		/// </summary>
		private void Awake()
		{
			music.OnToggle += OnToggleMusic;
			sound.OnToggle += OnToggleSound;
			joystick.OnToggle += OnToggleJoystick;
            chatNotification.OnToggle += OnToggleChatNotification;
			ObjectManagerHub.Instance.ClientVariables.Dispatcher.AddListener<ClientData.VariablesFetchedEvent>(UpdateClientVariables);
			EventDelegate.Add(toy.onClick, ObjectManagerHub.Instance.ShowLoginUI);
			EventDelegate.Add(redeemCoupon.onClick, SpawnCouponPopup);
			// Shows the username when one is set and falls back to the player id when it is null
			// or empty.
			if (string.IsNullOrEmpty(ObjectManagerHub.Instance.Player.GetUsername()))
			{
				npsn.text = ObjectManagerHub.Instance.Player.GetId();
			}
			else
			{
				npsn.text = ObjectManagerHub.Instance.Player.GetUsername();
			}
			EventDelegate.Add(switchAccount.onClick, OnSwitchAccountPressed);
			clearDevice.gameObject.SetActive(false);
            chatNotification.gameObject.SetActive(ClientConfig.GetValue("ChatNotifications") == "1");

			// clearDevice was hidden just above, so the player id label and its caption are always
			// shown here.
			npsn.gameObject.SetActive(!clearDevice.gameObject.activeSelf);
			npsnCaption.gameObject.SetActive(!clearDevice.gameObject.activeSelf);
			
			EnableButton(redeemCoupon, SettingsUtil.IsRedeemCouponAvailable());

            // The Google buttons appear only on Android when the account logged in through Google;
            // on other platforms or login types their containers stay hidden.
            bool enableGoogle = Application.platform == RuntimePlatform.Android && WELVIVIK.NPAccount.Instance.GetLoginType() == WELVIVIK.NPLoginType.NPLoginTypeGooglePlus;
            EnableButton(googleLogOut, enableGoogle);
            EnableButton(goggleAchievements, enableGoogle);
            EventDelegate.Add(googleLogOut.onClick, ObjectManagerHub.Instance.GotoTitle);
            EventDelegate.Add(goggleAchievements.onClick, ObjectManagerHub.Instance.AchievementManager.ShowAchievements);

            UpdateToyState();
            Common.EventManagement.Events.Instance.AddListener<Toy.ToyEvent>(UpdateToyState);

            bool enableGameCenter = Application.platform == RuntimePlatform.IPhonePlayer;
            EnableButton(gameCenter, enableGameCenter);
            EventDelegate.Add(gameCenter.onClick, ObjectManagerHub.Instance.AchievementManager.ShowAchievements);
		}

        /// <summary>
        /// Hides or shows the button's parent rather than the button itself, so whatever shares
        /// that parent appears or disappears along with it.
        /// </summary>
        private void EnableButton(UIButton button, bool enable)
        {
            button.gameObject.transform.parent.gameObject.SetActive(enable);
        }
		
		/// <summary>
		/// The parameter defaults to null so Awake can call this directly and set the label at
		/// once, before any toy event arrives.
		/// </summary>
		private void UpdateToyState(Toy.ToyEvent e = null)
		{
            // Only user info changes can alter the login type, so all other toy event types are
            // ignored.
            if (e != null && e.toyEventType != TOY_EVENT_TYPE.USER_INFO_CHANGED)
            {
                return;
            }

			if (WELVIVIK.NPAccount.Instance.GetLoginType() != WELVIVIK.NPLoginType.NPLoginTypeGuest)
			{
				switchAccountLabel.text = LocaUtil.GetText("switch_account");
			}
			else
			{
				switchAccountLabel.text = LocaUtil.GetText("login_2");
			}
		}
		
		/// <summary>
		/// Handles only the first fetch event by unsubscribing at once; after that, fresh values
		/// are loaded by OnEnable.
		/// </summary>
		private void UpdateClientVariables(ClientData.VariablesFetchedEvent e)
		{
			if (e != null)
			{
				e.Variables.Dispatcher.RemoveListener<ClientData.VariablesFetchedEvent>(UpdateClientVariables);
			}
			
			OnClientVariablesFetched();
		}
		
		private void OnClientVariablesFetched()
		{
			// Music and sound are negated on read, and OnToggleMusic and OnToggleSound negate
			// again on write, so for these two a toggle in its on state stores the setting as off.
			// Joystick and chat notification are stored without change.
			bool isMusicOn = !ObjectManagerHub.Instance.ClientVariables.IsMusicOn();
			bool isSoundOn = !ObjectManagerHub.Instance.ClientVariables.IsSoundOn();
			bool isJoystickOn = ObjectManagerHub.Instance.ClientVariables.IsJoystickOn();
            bool isChatNotificationOn = ObjectManagerHub.Instance.ClientVariables.IsChatNotificationOn();

            music.Toggle(isMusicOn);
			sound.Toggle(isSoundOn);
			joystick.Toggle(isJoystickOn);
            chatNotification.Toggle(isChatNotificationOn);
		}
		
		private void OnToggleMusic(bool on)
		{
			ObjectManagerHub.Instance.ClientVariables.SetMusicOn(!on);
		}
		
		private void OnToggleSound(bool on)
		{
			ObjectManagerHub.Instance.ClientVariables.SetSoundOn(!on);
		}
		
		private void OnToggleJoystick(bool on)
		{
			ObjectManagerHub.Instance.ClientVariables.SetJoystickOn(on);
		}

        /// <summary>
        /// Besides saving the flag, this passes the new state straight to the ChatNotification
        /// component so it reacts without a reload.
        /// </summary>
        private void OnToggleChatNotification(bool on)
        {
            ObjectManagerHub.Instance.ClientVariables.SetChatNotificationOn(on);
            notification.Toggle(on);
        }
		public void OnRestorePurchase()
		{
			ObjectManagerHub.Instance.StoreManager.RestoreProducts();	
		}
		
		public void OnCreditsPressed()
		{
            ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.CREDITS, gameObject, true, string.Empty, false);
		}
		
		private void OnClearDevicePressed()
		{
			//disables so the player cant spam the clear button
			clearDevice.isEnabled = false;
			//listens for toy events
			Common.EventManagement.Events.Instance.AddListener<Toy.ToyEvent>(OnToyEvent);
			//deletes the device id
			PlayerPrefs.DeleteKey(GameConstants.GKEY_DEVICE_ID);
			ObjectManagerHub.Instance.GotoTitle();
		}
		
		private void OnSwitchAccountPressed()
		{
			// The dialog is set to reboot into the game and refresh client data once it finishes.
			ToyLoginData data = new ToyLoginData();
			data.shouldRebootToGame = true;
			data.shouldRefreshClientData = true;
			data.hardPasswordReset = false;
			
			// Guests keep ToyLoginData's default texts; a logged-in account gets the unlink title,
			// subtitle and switch-account text instead.
			if (WELVIVIK.NPAccount.Instance.GetLoginType() != WELVIVIK.NPLoginType.NPLoginTypeGuest)
			{
				data.mainTextTitle = "unlink_title";
				data.mainTextContent = "unlink_subtitle";
				data.toyText = "switch_account";
			}
			
			ObjectManagerHub.Instance.DialogManager.ShowDialog<ToyLoginDataRef, ToyLoginData>(DIALOG_TYPE.TOY_LOGIN, data, gameObject, string.Empty, false);	
		}
		
		private void OnToyEvent(Toy.ToyEvent e)
		{
			Common.Util.Logger.Log("Toy Event: " + e.toyEventType, LoggerCategory.NO_CATEGORY);
			// Only the not-initialized case opens an error popup; any other event type is just
			// logged.
			if (e.toyEventType == TOY_EVENT_TYPE.NOT_INITIALIZED)
			{
				GameObject pop = PopUpUtil.ShowPopUp("TOY_TITLE", "TOY_ERROR_DEEP_TEXT",
				                                     null, string.Empty, 
				                                     DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, false, true,
				                                     null, 0);
			}
			// The listener removes itself after the first toy event of any type, so each clear
			// press handles exactly one event.
			Common.EventManagement.Events.Instance.RemoveListener<Toy.ToyEvent>(OnToyEvent);
		}
		
		private void SpawnCouponPopup()
		{
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.REDEEM_COUPON_DIALOG, gameObject, true, string.Empty, false);		
		}
		
        private void OnDestroy()
		{
			music.OnToggle -= OnToggleMusic;
			sound.OnToggle -= OnToggleSound;
			joystick.OnToggle -= OnToggleJoystick;
			Common.EventManagement.Events.Instance.RemoveListener<Toy.ToyEvent>(UpdateToyState);
			ObjectManagerHub.Instance.ClientVariables.Dispatcher.RemoveListener<ClientData.VariablesFetchedEvent>(UpdateClientVariables);
		}

        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the toggles are subscribed by the time
        /// this sets their state. It also resyncs them with stored values every time the panel is
        /// shown again.
        /// </summary>
        private void OnEnable()
        {
            OnClientVariablesFetched();
        }
		
		#endregion
	}
	
}
