/*
 * Builds pop-up dialog data and shows it through the shared DialogManager, returning the dialog's
 * GameObject. Most Show methods pass through ShowPopUp, ShowTwoButtonPopUp or ShowCustomDialog.
 * These build a PopUpData with CreatePopUpData, attach buttons from CreateButtonData, and hand the
 * result to DialogManager.ShowDialog. Header and body are localized once here when requested, so
 * every PopUpData is passed on with localize set to false. The preset helpers fix the keys, dialog
 * types, guide images, callbacks and panel depths for cases such as connection errors, age checks,
 * the store prompt and leaving the game.
 */
using UnityEngine;
using Common;
using Common.ObjectManager;
using Common.UI.Dialogs;

namespace Common.Util {
	public static class PopUpUtil
	{

		public static string PrimaryText;
		public static string SecondaryText;
		public static string TertiaryText;
		/// <summary>
		/// Each value maps to one caption key in the switch in CreateButtonData, so a new value
		/// needs its own case there to get a caption.
		/// </summary>
		public enum ButtonType
		{

			Ok = 0,

			Cancel = 1,

			Details = 2,

			Retry = 3,

			Over20 = 4,

			Under20 = 5,

			Yes = 6,

			No = 7,

			Confirm = 8,

			Purchase = 9

		}

		public enum PopupErrorType
		{

			Default = 0,

			AccountBlocked = 1

		}

		/// <summary>
		/// The largest depth offset used here, given to the leave-game, lost-connection and
		/// reconnect-failed pop-ups.
		/// </summary>
		public static int TopPanelDepth = 100000004;

		/// <summary>
		/// Joined with ButtonPrefabName to form the resource path of the prefab loaded for each
		/// button.
		/// </summary>
		private static string DialogPrefabFolder = "dialog/";

		private static string ButtonPrefabName = "button-02";

		/// <summary>
		/// A single-button pop-up; the button closes the dialog on click, and onButtonClick may
		/// stay null so that the click only closes it.
		/// </summary>
		public static GameObject ShowPopUp(string header, string text, EventDelegate.Callback onButtonClick = null, string guideImage = "", DIALOG_TYPE dialogType = DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType buttonType = PopUpUtil.ButtonType.Ok, bool closeOnBgClick = true, bool localize = true, EventDelegate.Callback onHistoryBack = null, int panelDepthOffset = 0)
		{

			PopUpData data = CreatePopUpData(header, text, closeOnBgClick, localize, onHistoryBack, panelDepthOffset);

			ButtonData button = CreateButtonData(buttonType, onButtonClick, true);

			data.buttons.Add(button);

			return ObjectManagerHub.Instance.DialogManager.ShowDialog<PopUpDataRef, PopUpData>(dialogType, data, null, guideImage, true);
		}

		/// <summary>
		/// Its own localize argument is not used; it always passes false, so header and text are
		/// shown exactly as given.
		/// </summary>
		public static GameObject ShowUnlocalizedPopUp(string header, string text, EventDelegate.Callback onButtonClick = null, string guideImage = "", DIALOG_TYPE dialogType = DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType buttonType = PopUpUtil.ButtonType.Ok, bool closeOnBgClick = true, bool localize = true, EventDelegate.Callback onHistoryBack = null, int panelDepthOffset = 0)
		{

			return PopUpUtil.ShowPopUp(header, text, onButtonClick, guideImage, dialogType, buttonType, closeOnBgClick, false, onHistoryBack, panelDepthOffset);
		}

		public static GameObject ShowLeaveGameDialog()
		{

			// Cancel has no callback, while the confirm (Ok) button runs
			// DialogManager.QuitApplication.
			return PopUpUtil.ShowTwoButtonPopUp("leave_confirmation_title", "leave_confirmation_text", null, new EventDelegate.Callback(ObjectManagerHub.Instance.DialogManager.QuitApplication), string.Empty, DIALOG_TYPE.LEAVE_GAME_DIALOG, PopUpUtil.ButtonType.Ok, PopUpUtil.ButtonType.Cancel, true, true, null, TopPanelDepth);
		}

		public static GameObject ShowLostConnectionDialog(EventDelegate.Callback onRetry = null, string header = "lost_connection")
		{

			// The body key is the header key plus LocaUtil.TextSuffix; closeOnBgClick is false, so
			// a background click does not close it.
			return PopUpUtil.ShowPopUp(header, header + LocaUtil.TextSuffix, onRetry, "guide_left_hand", DIALOG_TYPE.RETRY_CONNECTION, PopUpUtil.ButtonType.Retry, false, true, null, TopPanelDepth);

		}

		/// <summary>
		/// Builds a pop-up with no buttons at all, unlike ShowPopUp and ShowTwoButtonPopUp.
		/// </summary>
		public static GameObject ShowCustomDialog(string header, string text, string guideImage = "", DIALOG_TYPE dialogType = DIALOG_TYPE.RETRY_CONNECTION, bool closeOnBgClick = true, bool localize = true, EventDelegate.Callback onHistoryBack = null, int panelDepthOffset = 0)
		{

			PopUpData data = CreatePopUpData(header, text, closeOnBgClick, localize, onHistoryBack, panelDepthOffset);

			return ObjectManagerHub.Instance.DialogManager.ShowDialog<PopUpDataRef, PopUpData>(dialogType, data, null, guideImage, true);
		}

		public static GameObject ShowTwoButtonPopUp(string header, string text, EventDelegate.Callback onCancel = null, EventDelegate.Callback onConfirm = null, string guideImage = "", DIALOG_TYPE dialogType = DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType confirmType = PopUpUtil.ButtonType.Ok, PopUpUtil.ButtonType cancelType = PopUpUtil.ButtonType.Cancel, bool closeOnBgClick = true, bool localize = true, EventDelegate.Callback onHistoryBack = null, int panelDepthOffset = 0)
		{

			PopUpData data = CreatePopUpData(header, text, closeOnBgClick, localize, onHistoryBack, panelDepthOffset);

			ButtonData confirmButton = CreateButtonData(confirmType, onConfirm, true);

			ButtonData cancelButton = CreateButtonData(cancelType, onCancel, true);

			// Cancel is added to the buttons list before confirm, so with the default types the
			// list order is Cancel, then Ok.
			data.buttons.Add(cancelButton);

			data.buttons.Add(confirmButton);

			return ObjectManagerHub.Instance.DialogManager.ShowDialog<PopUpDataRef, PopUpData>(dialogType, data, null, guideImage, false);
		}

		public static GameObject ShowErrorPopUp(string message, EventDelegate.Callback onOk, PopUpUtil.PopupErrorType errorType = PopUpUtil.PopupErrorType.Default)
		{

			// Every open dialog is closed first, so the error replaces whatever was on screen.
			ObjectManagerHub.Instance.DialogManager.CloseAllDialogs(true);

			string header = string.Empty;

			string text = string.Empty;

			PopupErrorType type = errorType;

			// Any type other than AccountBlocked, including Default, gets the generic
			// connection-error keys.
			if (type != PopupErrorType.AccountBlocked)
			{

				header = "connection_error";

				text = "cant_sync";

			}
			else
			{

				header = "account_controlled";

				text = "account_controlled_desc";

			}

			PopUpData data1 = CreatePopUpData(header, text, true, true, null, 0);

			// This is set after creation because CreatePopUpData was called with true; the error
			// is then not dismissed by a background click.
			data1.closeOnBgClick = false;

			ButtonData button = CreateButtonData(PopUpUtil.ButtonType.Ok, onOk, true);

			data1.buttons.Add(button);

			// The message is only logged; the player sees the fixed localized keys, not this text.
			Logger.LogError(message, LoggerCategory.NO_CATEGORY);

			return ObjectManagerHub.Instance.DialogManager.ShowDialog<PopUpDataRef, PopUpData>(DIALOG_TYPE.RETRY_CONNECTION, data1, null, "guide_left_hand", true);

		}

		public static GameObject ShowOkPopUp(EventDelegate.Callback onOk)
		{

			// onOk is also the history-back callback, so going back runs the same action as
			// pressing Ok.
			return PopUpUtil.ShowPopUp("failed_notice", "reconnect_failed", onOk, string.Empty, DIALOG_TYPE.RETRY_CONNECTION, PopUpUtil.ButtonType.Ok, true, true, onOk, TopPanelDepth);

		}

		public static GameObject ShowOkCancelPopUp()
		{

			string header = "gold_not_enough";

			string text = "get_more_coins";

			// Ok opens the store dialog through OpenStoreDialog; Cancel has no callback and only
			// closes the pop-up.
			return PopUpUtil.ShowTwoButtonPopUp(header, text, null, new EventDelegate.Callback(OpenStoreDialog), string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, PopUpUtil.ButtonType.Cancel, true, true, null, 0);

		}

		public static GameObject ShowLocalizedMessage()
		{

			string key = LocaKeys.MessageTitle;

			// The body key is the title key plus LocaUtil.TextSuffix, the same pattern
			// ShowLocalizedWarning and ShowLocalizedNotice use.
			return PopUpUtil.ShowPopUp(key, key + LocaUtil.TextSuffix, null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);

		}

		public static GameObject ShowLocalizedWarning()
		{

			string key = "tournament_over_title";

			return PopUpUtil.ShowPopUp(key, key + LocaUtil.TextSuffix, null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);

		}

		public static GameObject ShowLocalizedNotice()
		{

			string key = LocaKeys.NoticeTitle;

			return PopUpUtil.ShowPopUp(key, key + LocaUtil.TextSuffix, null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);

		}

		public static GameObject ShowAgeVerificationPopUp(EventDelegate.Callback onConfirm, string highlight)
		{


			// Both strings are localized here with format arguments, so localize is false to stop
			// CreatePopUpData from localizing the finished text again; the first argument opens a
			// color tag before highlight.
			return PopUpUtil.ShowPopUp(LocaUtil.Localize("ageverification_header"), LocaUtil.Localize("ageverification_text", new string[]{"<color=#ffce00>", highlight}), onConfirm, string.Empty, DIALOG_TYPE.AGE_VERIFICATION_DIALOG, PopUpUtil.ButtonType.Confirm, true, false, null, 0);
		}

		public static GameObject ShowYesNoPopUp(EventDelegate.Callback onYes, EventDelegate.Callback onNo, string highlight, string guideImage = "", EventDelegate.Callback onHistoryBack = null)
		{

			string key = LocaUtil.Localize("age_not_verify_title");

			string key2 = LocaUtil.Localize("age_not_verify_text", new string[]{"<color=#ffce00>", highlight});

			// onNo fills the cancel slot and onYes the confirm slot, so the No button comes before
			// Yes in the buttons list; background clicks do not close it.
			return PopUpUtil.ShowTwoButtonPopUp(key, key2, onNo, onYes, guideImage, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Yes, PopUpUtil.ButtonType.No, false, false, onHistoryBack, 0);
		}

		public static GameObject ShowAgeCountPopUp(EventDelegate.Callback onYes, EventDelegate.Callback onNo, string guideImage = "", EventDelegate.Callback onHistoryBack = null)
		{
			string key = LocaUtil.Localize("age_under_20_title");

			// The arguments are the opening color tag, the year count, the closing tag, and the
			// month count already wrapped in its own color tags.
			string key2 = LocaUtil.Localize("age_under_20_text", new string[]{"<color=#ffce00>", AgeVerification.yearCount.ToString(), "</color>", string.Format("<color=#ffce00>{0}</color>", AgeVerification.monthCount)});
			return PopUpUtil.ShowTwoButtonPopUp(key, key2, onNo, onYes, guideImage, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Yes, PopUpUtil.ButtonType.No, false, false, onHistoryBack, 0);
		}

		public static GameObject ShowLeaveConfirmPopUp(EventDelegate.Callback onOk)
		{

			// Any open leave-game dialog is closed first, so the two do not stay open together.
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.LEAVE_GAME_DIALOG))
			{

				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.LEAVE_GAME_DIALOG, string.Empty);
			}


			return PopUpUtil.ShowPopUp("title", "text", onOk, "cancel", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
		}

		public static GameObject ShowInfoPopUp(string header, string text, bool localize = true)
		{

			// Uses a fixed depth offset of 5000, below TopPanelDepth.
			return PopUpUtil.ShowPopUp(header, text, null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, localize, null, 5000);
		}

		public static GameObject ShowInfoModePopUp(string header, string text)
		{

			return PopUpUtil.ShowCustomDialog(header, text, string.Empty, DIALOG_TYPE.INFOMODE_POPUP, true, true, null, 0);
		}

		private static PopUpData CreatePopUpData(string header, string text, bool closeOnBgClick = true, bool localize = true, EventDelegate.Callback onHistoryBack = null, int panelDepthOffset = 0)
		{

			// Header and text are localized only when localize is true; the data's own localize
			// flag is false either way because the strings are already final.
			return new PopUpData()
			{

				header = ((!localize) ? header : LocaUtil.Localize(header)),

				text = ((!localize) ? text : LocaUtil.Localize(text)),

				localize = false,

				closeOnBgClick = closeOnBgClick,

				onHistoryBack = onHistoryBack,

				panelDepthOffset = panelDepthOffset

			};

		}

		private static ButtonData CreateButtonData(PopUpUtil.ButtonType type, EventDelegate.Callback onClick, bool closeOnClick = true)
		{

			// Callback, close flag and prefab are set first; localize is false because the caption
			// is localized below.
			ButtonData buttonData = CreateButtonData(onClick, closeOnClick);

			buttonData.localize = false;

			string key = string.Empty;

			switch (type)
			{
				case PopUpUtil.ButtonType.Ok:
					key = LocaKeys.ButtonOk;
					break;

				case PopUpUtil.ButtonType.Cancel:
					key = LocaKeys.ButtonCancel;
					break;

				case PopUpUtil.ButtonType.Details:
					key = LocaKeys.ButtonDetails;
					break;

				case PopUpUtil.ButtonType.Retry:
					key = LocaKeys.ButtonRetry;
					break;

				case PopUpUtil.ButtonType.Over20:
					key = LocaKeys.ButtonOver20;
					break;

				case PopUpUtil.ButtonType.Under20:
					key = LocaKeys.ButtonUnder20;
					break;

				case PopUpUtil.ButtonType.Yes:
					key = LocaKeys.ButtonYes;
					break;

				case PopUpUtil.ButtonType.No:
					key = LocaKeys.ButtonNo;
					break;

				case PopUpUtil.ButtonType.Confirm:
					key = LocaKeys.ButtonConfirm;
					break;
				case PopUpUtil.ButtonType.Purchase:
					key = LocaKeys.ButtonPurchase;
					break;
			}

			// With the Ok type, for example, the caption is LocaUtil.Localize(LocaKeys.ButtonOk).
			buttonData.caption = LocaUtil.Localize(key);

			return buttonData;
		}

		private static ButtonData CreateButtonData(EventDelegate.Callback onClick, bool closeOnClick = true)
		{

			// Each call loads the button prefab through ResourceUtil, so every button created gets
			// its own Load call.
			return new ButtonData()
			{

				closeOnClick = closeOnClick,

				onButtonClick = onClick,

				buttonPrefab = ResourceUtil.Load<GameObject>(DialogPrefabFolder + ButtonPrefabName, false)

			};
		}

		private static void OpenStoreDialog()
		{

			// The store dialog is opened with no data, and the returned GameObject is not used.
			GameObject go = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.STORE_DIALOG, null, true, string.Empty, false);

		}

	}

}
