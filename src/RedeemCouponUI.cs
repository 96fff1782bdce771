/*
 * Lets the player type a coupon code and redeem it through a server request. Every edit copies the
 * input into inputCode and enables the redeem button only for a non-empty code. The response
 * either shows an error popup, or adds each returned currency amount to the inventory and shows a
 * success popup that is given Close. While a request is pending, back does nothing.
 */
using UnityEngine;
using UIManagement;
using Common.UI.Dialogs;

public class RedeemCouponUI : MonoBehaviour, IHistory
{
		public UIInput inputLabel;
		public UIButton redeemBtn;
		public UIButton bgBtn;

		string inputCode = string.Empty;

		private bool waitingServerResponse;

		void Awake ()
		{
				EventDelegate.Add (inputLabel.onChange, UpdateCode);
				EventDelegate.Add (redeemBtn.onClick, RedeemCoupon);
				EventDelegate.Add (bgBtn.onClick, Close);
		}

		void Start ()
		{
				// Sets the button state for the initial input before any edit arrives.
				UpdateCode ();
		}

		void UpdateCode ()
		{
				inputCode = inputLabel.value;
				UpdateButtonState ();
		}

		void UpdateButtonState ()
		{
				Common.UI.UIUtil.SetButtonState(redeemBtn, (ValidCode ()) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
		}

		bool ValidCode ()
		{
				// A code of spaces only still counts as present.
				return !string.IsNullOrEmpty (inputCode);
		}

		void RedeemCoupon ()
		{
				Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject ();
				json.Add ("coupon", inputCode);
				Server.Request request = Server.GameServer.Send (CommonConstants.SERVER_COMMAND_REDEEM_COUPON, 
				                                                 json, new Server.ServerCallback (OnRedeemResponse), Server.RequestType.Normal, Helpers.ServerCallbackHolder.Value);
				waitingServerResponse = true;

		}

		void OnRedeemResponse (Newtonsoft.Json.Linq.JObject response)
		{				
				// Any value under the error key takes the error branch, and the inventory is left
				// unchanged.
				if (response [CommonConstants.ERROR] != null) {
						GameObject go = Common.Util.PopUpUtil.ShowPopUp (
								CommonConstants.LOCA_COUPON_ERROR_CAPTION, 
								CommonConstants.LOCA_COUPON_ERROR,
								null,
								string.Empty,
								DIALOG_TYPE.GENERIC_POPUP_DIALOG, 
								Common.Util.PopUpUtil.ButtonType.Ok,
								true,
								true,
								null,
								0);
				} else {
						// The coupon's currencies reach the wallet the game shows.
						foreach (Newtonsoft.Json.Linq.JToken currency in response ["currencies"]) {
								// Each entry must carry integer id and amount fields, which go
								// straight to ModifyCurrency.
								Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCurrencies ().ModifyCurrency (currency.Value<int> ("id"), currency.Value<int> ("amount"));
						}
						GameObject go = Common.Util.PopUpUtil.ShowPopUp (
								CommonConstants.LOCA_COUPON_CAPTION, 
								CommonConstants.LOCA_COUPON_GOT, 
								Close, 
								string.Empty, 
								DIALOG_TYPE.GENERIC_POPUP_DIALOG, 
								Common.Util.PopUpUtil.ButtonType.Ok,
								true,
								true,
								null,
								0);
				}
				// Cleared in both branches, so back works again after either popup.
				waitingServerResponse = false;
		}

		void Close ()
		{
				UIExtension.CloseDialogForObject (this, string.Empty);
		}
	
	public void OnHistoryBack()
	{	
		if (!waitingServerResponse) {
						Close ();
				}
	}
}
