/*
 * Drives the dialog system as the game does. StartUI builds the ObjectManagerHub, whose
 * DialogManager opens the views, and PopUpUtil builds popups whose buttons are clicked with
 * SendMessage("OnClick"). The tests check the dialog stack and history: a repeated popup type
 * replaces the earlier one, a fullscreen dialog hides what lies under it, the back button goes
 * through a popup's history callback, and error popups close everything else. A final test
 * animates a FramedMeter frame by frame.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Util;
using UIManagement;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The dialogs' machinery as the game drives it: the hub's UI manager opens the views under
	/// Resources/, and the popups of PopUpUtil run their buttons.
	/// </summary>
	public class UITests
	{
		/// <summary>
		/// Resets the engine first, so no dialog or hub from an earlier test is left over. The hub
		/// is then created by adding its component, and ObjectManagerHub.Instance is read from it.
		/// </summary>
		static UIManager StartUI()
		{
			Engine.Reset();
			new GameObject("ObjectManagerHub").AddComponent<ObjectManagerHub>();
			return ObjectManagerHub.Instance.DialogManager;
		}

		/// <summary>
		/// Returns the popup's buttons in the order of the "Buttons" child's hierarchy; the tests
		/// treat index 0 as the left or first button.
		/// </summary>
		static UIButton[] PopupButtons(GameObject popup)
		{
			return popup.transform.Find("Buttons").GetComponentsInChildren<UIButton>();
		}

		[Fact]
		public void PopupShowsLocalizedTextAndItsButtonsRunTheirCallbacksInGridOrder()
		{
			UIManager ui = StartUI();
			List<string> clicks = new List<string>();
			GameObject popup = PopUpUtil.ShowTwoButtonPopUp("lost_connection", "cant_sync", () => clicks.Add("cancel"), () => clicks.Add("confirm"));
			// One frame lets the popup finish its setup before its labels are read.
			Engine.Frame();

			// The localized text differs from the key, so the header check below proves that a
			// translation was applied, not just the raw key.
			Assert.NotEqual("lost_connection", LocaUtil.Localize("lost_connection"));
			Assert.Equal(LocaUtil.Localize("lost_connection"), popup.GetComponent<PopUpViewModel>().header.text);
			UIButton[] buttons = PopupButtons(popup);
			Assert.Equal(2, buttons.Length);
			Assert.Equal(LocaUtil.Localize(LocaKeys.ButtonCancel), buttons[0].GetComponentInChildren<UILabel>().text);
			// The confirm button lies to the right of cancel, matching the order in which the
			// callbacks were passed.
			Assert.True(buttons[1].transform.localPosition.x > buttons[0].transform.localPosition.x);

			// Only the confirm callback runs, and the click also closes the popup.
			buttons[1].gameObject.SendMessage("OnClick");
			Engine.Frame();
			Assert.Equal(new[] { "confirm" }, clicks);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));
		}

		[Fact]
		public void OpeningDialogsKeepsHistoryStackAndFullscreenHiding()
		{
			UIManager ui = StartUI();
			GameObject first = PopUpUtil.ShowPopUp("notice_title", "text");
			GameObject second = PopUpUtil.ShowPopUp("notice_title", "text");
			Engine.Frame();
			// The second popup of the same type replaced the first. Unity's == reports a destroyed
			// object as null, and the history holds one entry.
			Assert.True(first == null);
			Assert.Equal(1, ui.GetDialogHistoryCount());

			GameObject login = ui.ShowDialog(DIALOG_TYPE.LOGIN, null);
			Assert.Equal(DIALOG_TYPE.LOGIN, ui.GetTopDialogType());
			// LOGIN is fullscreen, so the popup under it is deactivated, not closed.
			Assert.False(second.activeSelf);
			Assert.True(login.activeSelf);

			// A dialog opened above the fullscreen one stays shown when another one closes.
			GameObject above = ui.ShowDialog(DIALOG_TYPE.ERROR_DIALOG, null);
			PopUpUtil.ShowPopUp("notice_title", "text", null, "", DIALOG_TYPE.RETRY_CONNECTION);
			ui.CloseDialog(DIALOG_TYPE.RETRY_CONNECTION);
			Assert.True(above.activeSelf);
			Assert.False(second.activeSelf);
			ui.CloseDialog(DIALOG_TYPE.ERROR_DIALOG);

			ui.CloseDialog(DIALOG_TYPE.LOGIN);
			// Closing the fullscreen dialog shows the popup again and makes it the top of the
			// stack.
			Assert.True(second.activeSelf);
			Assert.Equal(DIALOG_TYPE.GENERIC_POPUP_DIALOG, ui.GetTopDialogType());

			// After this call a plain ShowDialog is refused with null, but ShowErrorPopUp still
			// returns its popup.
			ui.SetDialogsEnabled(true);
			Assert.Null(ui.ShowDialog(DIALOG_TYPE.ERROR_DIALOG, null));
			Assert.NotNull(PopUpUtil.ShowErrorPopUp("maintenance", null));
		}

		[Fact]
		public void BackButtonHandsTheStepToIHistoryElseCloses()
		{
			UIManager ui = StartUI();
			bool wentBack = false;
			ui.ShowDialog(DIALOG_TYPE.ERROR_DIALOG, null);
			PopUpUtil.ShowPopUp("notice_title", "text", null, "", DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, () => wentBack = true);
			Engine.Frame();

			// The first press goes to the popup's last callback and closes the popup. The second
			// press finds no callback, so it closes ERROR_DIALOG and empties the history.
			ui.HandleBackButton();
			Assert.True(wentBack);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));

			ui.HandleBackButton();
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.ERROR_DIALOG));
			Assert.Equal(0, ui.GetDialogHistoryCount());
		}

		[Fact]
		public void ErrorPopupClosesEverythingAndItsOkRunsTheCallback()
		{
			UIManager ui = StartUI();
			bool retried = false;
			ui.ShowDialog(DIALOG_TYPE.ERROR_DIALOG, null);
			GameObject popup = PopUpUtil.ShowErrorPopUp("server down", () => retried = true);
			Engine.Frame();

			// Opening the error popup closed the dialog that was already open.
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.ERROR_DIALOG));
			Assert.Equal(DIALOG_TYPE.RETRY_CONNECTION, ui.GetDialogType(popup));
			// The body shows the localized "cant_sync" text, not the message passed in.
			Assert.Equal(LocaUtil.Localize("cant_sync"), popup.GetComponent<PopUpViewModel>().text.text);
			// DontRequireReceiver keeps the send from failing if nothing handles it. Either way,
			// tapping the blocker must not close a RETRY_CONNECTION popup.
			popup.transform.Find("Blocker").gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION));

			// The OK button runs the callback given to ShowErrorPopUp.
			PopupButtons(popup)[0].gameObject.SendMessage("OnClick");
			Assert.True(retried);
		}

		[Fact]
		public void MeterMovesToANewQuantityOverItsAnimationTime()
		{
			Engine.Reset();
			GameObject go = new GameObject("Meter");
			FramedMeter meter = go.AddComponent<FramedMeter>();
			meter.label = NGUITools.AddChild<UILabel>(go);
			meter.fill = NGUITools.AddChild<UISprite>(go);
			meter.maxValue = 100;
			// Setting Value directly (not via AnimateValueTo) makes 20 the starting point of the
			// animation.
			meter.Value = 20;

			meter.AnimateValueTo(70);
			Engine.Frame();
			// After one frame the label is strictly between the start and the target: moving, not
			// jumped.
			Assert.InRange(int.Parse(meter.label.text), 21, 69);
			Engine.RunFor(1f);
			Assert.Equal("70", meter.label.text);
			// The fill is the value over maxValue: 70 / 100 = 0.7.
			Assert.Equal(0.7f, meter.fill.fillAmount, 3);
		}
	}
}
