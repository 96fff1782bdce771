/*
 * Runs a username login screen. Awake restores the last username from PlayerPrefs, and the buttons
 * stay disabled until the LoginHelper age check succeeds or a Toy event turns them on. Each login,
 * register or device-login click locks the buttons, saves the name and passes the request to
 * LoginHelper. The helper answers through DisplayErrorMessage, which unlocks the buttons, or
 * through LoginSucceeded, which unsubscribes and closes the dialog. Awake creates loginHelper
 * before Start can need it.
 */
using UnityEngine;

namespace Login
{
	public class DefaultLoginUI : MonoBehaviour, LoginRequester
	{
		/// <summary>
		/// PlayerPrefs key under which the last entered username is saved and restored.
		/// </summary>
		private static string USERNAME_KEY = "Login.LAST_USERNAME";

		public UIButton loginButton;
		public UIButton registerButton;
		public UIButton deviceButton;
		public UIButton clearDeviceButton;
		public UIInput usernameField;

		public UILabel messageLabel;

		private LoginHelper loginHelper ;

		void Awake ()
		{
			loginHelper = new LoginHelper (this);

			// The field is overwritten only when a non-empty name was stored.
			GetInputValue (ref usernameField, USERNAME_KEY);
		}

		void Start ()
		{
			Common.EventManagement.Events.Instance.AddListener <Toy.ToyEvent> (OnToyEvent);

			if (Common.ObjectManager.ObjectManagerHub.Instance.environmentManager.isDevelopment) {
				messageLabel.text = "Toy is not initialized yet.(Dev Mode)";
			} else if (Common.ObjectManager.ObjectManagerHub.Instance.environmentManager.isProductionDebug) {
				messageLabel.text = "Toy is not initialized yet.(ProdDebug Mode)";
			}

			// AgeCheckSuccess or an INITIALIZED event enables the buttons again.
			SwitchButtonState (false);

			if (loginHelper.IsToyAvailable ()) {
				loginHelper.RequestAgeCheck (AgeCheckSuccess);
			}
		}

		private void AgeCheckSuccess() {
			SwitchButtonState (true);
		}

		public void DisplayErrorMessage (string errorMessage)
		{
			// PreLogin disabled the buttons, so this lets the user retry after a failure.
			SwitchButtonState (true);
			messageLabel.text = Common.Util.LocaUtil.GetText (errorMessage);
		}

		public void LoginSucceeded ()
		{
			// Unsubscribing first means OnToyEvent is no longer called once the dialog is closed.
			Common.EventManagement.Events.Instance.RemoveListener <Toy.ToyEvent> (OnToyEvent);

			UIExtension.CloseDialogForObject (this, string.Empty);
		}

		private bool IsReadyToLogin ()
		{
			// Only an exactly empty string is rejected, so a name made of spaces passes.
			if (usernameField.value == string.Empty) {
				messageLabel.text = Common.Util.LocaUtil.GetText ("toy_unify_s_r4sg_insert_username_key");

				return false;
			} else {
				return true;
			}
		}

		private void OnToyEvent (Toy.ToyEvent e)
		{
			switch (e.toyEventType) {
			case TOY_EVENT_TYPE.INITIALIZED:
				SwitchButtonState (true);
				messageLabel.text = "Toy is not initialized yet.";
				break;
			case TOY_EVENT_TYPE.NOT_INITIALIZED:
				SwitchButtonState (false);
				messageLabel.text = "Toy is not initialized yet.(Failed)";
				break;
			case TOY_EVENT_TYPE.COUNTRY_FETCHED:
				SwitchButtonState (false);
				messageLabel.text = "Toy has completed in initilaziation.";
				break;
			case TOY_EVENT_TYPE.TERMS_NOT_ACCEPTED:
				SwitchButtonState (false);
				messageLabel.text = "Toy has completed the terms acceptance.";
				break;
			}
		}

		[Common.Obfuscation.DoNotRename]
		public void OnLoginClicked ()
		{
			if (IsReadyToLogin ()) {
				// The username is saved and the buttons locked before the request starts.
				PreLogin ();

				loginHelper.RequestLogin (CreateUserPayload ());
			}
		}


		[Common.Obfuscation.DoNotRename]
		public void OnRegisterClicked ()
		{
			if (IsReadyToLogin ()) {
				PreLogin ();

				loginHelper.RequestRegister (CreateUserPayload ());
			}
		}

		[Common.Obfuscation.DoNotRename]
		public void OnDeviceLoginClicked ()
		{
			PreLogin ();

			// Device login skips IsReadyToLogin, so an empty username is allowed here.
			loginHelper.RequestDeviceLogin ();
		}
			
		[Common.Obfuscation.DoNotRename]
		public void OnClearDeviceClicked()
		{
			messageLabel.text = "toy_unify_s_r4sg_msg_device_logout";

			// Only the "login" entry is removed, and the name saved under USERNAME_KEY stays.
			PlayerPrefs.DeleteKey("login");
			Common.ObjectManager.ObjectManagerHub.Instance.environmentManager.ResetToyLanguage();
		}
			
		private void PreLogin ()
		{
			SwitchButtonState (false);

			// The name is saved on every attempt, so a name that failed still reappears later.
			SetInputValue (ref usernameField, USERNAME_KEY);

			messageLabel.text = Common.Util.LocaUtil.GetText ("toy_unify_s_r4sg_ing_login_key");
		}


		private Newtonsoft.Json.Linq.JObject CreateUserPayload ()
		{
			// For the name "ann", the payload is {"username":"ann"}.
			Newtonsoft.Json.Linq.JObject userJObject = new Newtonsoft.Json.Linq.JObject
			{
				{ "username", usernameField.value },
			};

			return userJObject;
		}

		private void SwitchButtonState (bool newState)
		{
			loginButton.isEnabled = newState;
			registerButton.isEnabled = newState;

			// When enabling, the device buttons follow IsDeviceLoginAvailable, and disabling turns
			// all four off.
			if (newState) {
				deviceButton.isEnabled = loginHelper.IsDeviceLoginAvailable ();
				clearDeviceButton.isEnabled = loginHelper.IsDeviceLoginAvailable ();
			} else {
				deviceButton.isEnabled = false;
				clearDeviceButton.isEnabled = false;
			}
		}

		private void GetInputValue (ref UIInput input, string key)
		{
			string value = PlayerPrefs.GetString (key);

			// A missing key returns an empty string, which leaves the field unchanged.
			if (!string.IsNullOrEmpty (value)) {
				input.value = value;
			}
		}

		private void SetInputValue (ref UIInput input, string key)
		{
			// An empty field never erases a previously saved name.
			if (!string.IsNullOrEmpty (input.value)) {
				PlayerPrefs.SetString (key, input.value);
			}
		}
	}
}
