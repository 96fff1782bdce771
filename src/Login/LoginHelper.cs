using System;
using Common.EventManagement;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using Server.DServer;
using ToySdk;
using UnityEngine;

namespace Login
{
	/// <summary>
	/// Drives the Toy sign-in SDK and the game server's login for a LoginRequester. The SDK's
	/// steps reach the game as Toy.ToyEvents on the global Events. A user name logs in, or is
	/// registered and then logged in, on the game server ("login/login_submit",
	/// "login/login_create"), with this device's id as its password.
	/// </summary>
	public class LoginHelper
	{
		public const string LOGIN_FAILED_KEY = "toy_unify_s_r4sg_login_fail_key";
		public const string WRONG_PASSWORD_KEY = "toy_unify_s_r4sg_wrong_password_key";
		public const string USERNAME_TAKEN_KEY = "toy_unify_s_r4sg_username_taken_key";

		private static bool toyStarted;

		private readonly LoginRequester requester;

		public LoginHelper(LoginRequester requester)
		{
			this.requester = requester;
			StartToy();
		}

		private static void StartToy()
		{
			if (!toyStarted)
			{
				toyStarted = true;
				ToyClient.Initialized += () => Events.Instance.Dispatch(new Toy.ToyEvent(TOY_EVENT_TYPE.INITIALIZED));
				ToyClient.CountryFetched += () => Events.Instance.Dispatch(new Toy.ToyEvent(TOY_EVENT_TYPE.COUNTRY_FETCHED));
			}
			ToyClient.Initialize();
		}

		/// <summary>True once the SDK is initialized and has fetched the country.</summary>
		public bool IsToyAvailable()
		{
			return ToyClient.IsInitialized && ToyClient.Country != null;
		}

		public bool IsDeviceLoginAvailable()
		{
			return ToyClient.IsInitialized;
		}

		/// <summary>Runs the SDK's terms and age step; onPassed follows when it is accepted.</summary>
		public void RequestAgeCheck(Action onPassed)
		{
			ToyClient.CheckTerms(accepted =>
			{
				if (accepted)
				{
					onPassed();
				}
				else
				{
					Events.Instance.Dispatch(new Toy.ToyEvent(TOY_EVENT_TYPE.TERMS_NOT_ACCEPTED));
				}
			});
		}

		public void RequestDeviceLogin()
		{
			Logger.Log("[LoginHelper] Device login", LoggerCategory.LOGIN);
			ToyClient.DeviceLogin(OnLoggedIn, requester.DisplayErrorMessage);
		}

		public void RequestLogin(JObject userPayload)
		{
			GameServer.Send("login/login_submit", CreateCredentials(userPayload), response => OnLoginResponse(userPayload, response));
		}

		public void RequestRegister(JObject userPayload)
		{
			GameServer.Send("login/login_create", CreateCredentials(userPayload), response => OnRegisterResponse(userPayload, response));
		}

		private static JObject CreateCredentials(JObject userPayload)
		{
			return new JObject
			{
				{ RequestHandler.k_KeyIndex, userPayload.Value<string>("username") },
				{ RequestHandler.k_PasswordIndex, SystemInfo.deviceUniqueIdentifier }
			};
		}

		private void OnLoginResponse(JObject userPayload, JObject response)
		{
			JToken result = response[RequestHandler.k_ResultIndex];
			if (result != null && result.Value<int>() == RequestHandler.k_OK)
			{
				OnLoggedIn(userPayload.Value<string>("username"), string.Empty);
			}
			else
			{
				requester.DisplayErrorMessage(result == null ? WRONG_PASSWORD_KEY : LOGIN_FAILED_KEY);
			}
		}

		private void OnRegisterResponse(JObject userPayload, JObject response)
		{
			if (response[RequestHandler.k_KeyIndex] != null)
			{
				RequestLogin(userPayload);
			}
			else
			{
				requester.DisplayErrorMessage(USERNAME_TAKEN_KEY);
			}
		}

		private void OnLoggedIn(string userId, string sessionToken)
		{
			Logger.Log("[LoginHelper] Logged in as " + userId, LoggerCategory.LOGIN);
			GameServer.SetUserId(userId);
			Common.ObjectManager.ObjectManagerHub.Instance.SetPlayer(userId);
			GameServer.SetSessionToken(sessionToken);
			requester.LoginSucceeded();
		}
	}
}
