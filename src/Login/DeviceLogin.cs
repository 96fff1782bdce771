/*
 * Logs in by device without any UI. The constructor starts a timer, subscribes to Toy events and
 * requests the age check, and AgeCheckSuccess then starts a device login if one is available.
 * COUNTRY_FETCHED repeats the age check. An error shows a popup that opens the login UI, and a
 * success unsubscribes and logs the elapsed time.
 */
using UnityEngine;

namespace Login
{
	public class DeviceLogin : LoginRequester
	{
		private LoginHelper loginHelper ;

		/// <summary>
		/// Only AgeCheckSuccess sets this flag, and it gates the INITIALIZED branch.
		/// </summary>
		private bool isToyInitailized;

		private float loginStartTime;

		public DeviceLogin ()
		{
			loginStartTime = Time.realtimeSinceStartup;

			Common.Util.Logger.Log (string.Format("[DeviceLogin] Script start of DeviceLogin. time : {0}", loginStartTime), Common.Util.LoggerCategory.LOGIN);

			Common.EventManagement.Events.Instance.AddListener <Toy.ToyEvent> (OnToyEvent);

			// The helper reports back through DisplayErrorMessage or LoginSucceeded.
			loginHelper = new LoginHelper (this);

			if (loginHelper.IsToyAvailable ()) {
				loginHelper.RequestAgeCheck (AgeCheckSuccess);
			}
		}

		private void OnToyEvent (Toy.ToyEvent e)
		{
			Common.Util.Logger.Log (string.Concat ("[DeviceLogin] Toy has received a ToyEvent. Event Type : ", e.toyEventType), Common.Util.LoggerCategory.LOGIN);

			switch (e.toyEventType) {
			case TOY_EVENT_TYPE.INITIALIZED:
				if (isToyInitailized) {
					// INITIALIZED is ignored until an age check has succeeded.
					loginHelper.RequestDeviceLogin ();
				}
				break;
			case TOY_EVENT_TYPE.COUNTRY_FETCHED:
				loginHelper.RequestAgeCheck (AgeCheckSuccess);
				break;
			default:
				// Any other event, such as NOT_INITIALIZED, is only logged as an error.
				Common.Util.Logger.LogError (string.Concat ("[DeviceLogin] [Event] Other toyEvent : ", e.toyEventType), Common.Util.LoggerCategory.NO_CATEGORY);
				break;
			}
		}

		private void AgeCheckSuccess ()
		{
			isToyInitailized = true;
			Common.Util.Logger.Log ("[DeviceLogin] Toy Initialization is completed.", Common.Util.LoggerCategory.LOGIN);

			if (loginHelper.IsDeviceLoginAvailable ()) {
				loginHelper.RequestDeviceLogin ();
			}
		}

		public void DisplayErrorMessage (string errorMessage)
		{
			// The listener stays registered until the popup's ShowLogin callback runs.
			GameObject popupBox = Common.Util.PopUpUtil.ShowErrorPopUp (errorMessage, ShowLogin, Common.Util.PopUpUtil.PopupErrorType.Default);
		}

		private void ShowLogin()
		{
			Common.EventManagement.Events.Instance.RemoveListener <Toy.ToyEvent> (OnToyEvent);

			Common.ObjectManager.ObjectManagerHub.Instance.ShowLoginUI();
		}

		public void LoginSucceeded ()
		{
			float endTime = Time.realtimeSinceStartup;

			Common.Util.Logger.Log ("[DeviceLogin] Login has succeeded.", Common.Util.LoggerCategory.LOGIN);

			Common.EventManagement.Events.Instance.RemoveListener <Toy.ToyEvent> (OnToyEvent);

			// For example, a start at 2.0 and an end at 5.5 logs a delta of 3.5.
			Common.Util.Logger.Log (string.Format("[DeviceLogin] End of login. time : {0}, Deltatime between Start & End : {1}", endTime, (endTime - loginStartTime)), Common.Util.LoggerCategory.LOGIN);
		}
	}
}
