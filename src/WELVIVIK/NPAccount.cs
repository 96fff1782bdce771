/*
 * Exposes a process-wide singleton through which game code calls named native Android APIs and
 * gets answers back through listener objects. Most public methods follow one path: they take a
 * fresh key from NextListenerKey, then hand the listener and key to a hidden host GameObject
 * through SendMessage. Next they pack their arguments into SimpleJSON text and pass the api name,
 * that text and the key to CallNativeApi, which forwards all three to a Java bridge object built
 * once in the constructor. The key is the only link between a request and its listener, so it
 * travels with every native call. Off Android no native call is made, and the getters that read
 * Java fields return fixed defaults instead.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using SimpleJSON;
using NpAuth;

namespace WELVIVIK {
	/// <summary>
	/// Across calls, the shared state is the host GameObject, the Java bridge object and the static
	/// counter used to pair requests with listeners.
	/// </summary>
	public class NPAccount {
		#region Singleton
		private static bool mIsInitialized = false;
		/// <summary>
		/// The instance is built in Nested's static constructor, so it is created on the first read
		/// of Instance. The runtime runs that constructor once even if several threads race.
		/// Because the constructor creates a GameObject, that first read has to happen on Unity's
		/// main thread.
		/// </summary>
		private sealed class Nested {
			internal static readonly NPAccount Shared;

			static Nested() {
				Shared = new NPAccount();
			}
		}

		public static NPAccount Instance {
			get {
				return Nested.Shared;
			}
		}
		#endregion

		#region Variables
		public static int ResultCode;

		public GameObject MessageHost;
		/// <summary>
		/// Read only inside the constructor, so it must be assigned before Instance is first read.
		/// A value set later never reaches the Java object.
		/// </summary>
		public static string PluginArgument;

		/// <summary>
		/// Assigned only when running on Android. Every use of it below sits behind the same
		/// platform check.
		/// </summary>
		private AndroidJavaObject m_activityPlugin;

		/// <summary>
		/// Field initializers run before the constructor body, so this value names the host object.
		/// Changing it after the singleton exists does not rename the GameObject.
		/// </summary>
		public string HostObjectName = "WELVIVIKLibWrapper2";

		public static string ServiceName = "ServiceName";
		public static string ProtocolName = "ProtocolName";
		public static string DefaultPayload = string.Empty;
		public static int PrimaryModeId = 1;
		public static int SecondaryModeId = 2;

		/// <summary>
		/// Starts at 1 and is only advanced through Interlocked.Increment, so the first key carries
		/// id 2 and concurrent callers never get the same id. After int.MaxValue the increment
		/// wraps to int.MinValue, and keys then carry negative ids.
		/// </summary>
		private static int listenerCounter = 1;
		#endregion

		#region Constructor
		private NPAccount() {
			// The host carries an NPAccountUnityWrapper component. The SendMessage calls below
			// reach that component's methods by their string names, so a renamed receiver only
			// shows up as Unity's missing-receiver error at run time.
			MessageHost = new GameObject(HostObjectName, typeof(NPAccountUnityWrapper));

			// Keeps the host alive across scene loads. Without it, the host, and whatever the
			// wrapper holds from registration, would be destroyed at the next scene change.
			UnityEngine.Object.DontDestroyOnLoad(MessageHost);

			if (Application.platform == RuntimePlatform.Android) {
				// The current activity is fetched from UnityPlayer and handed to the Java bridge
				// constructor. The using blocks release only these local Java references, not the
				// bridge object kept in m_activityPlugin.
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						LogMessage("Initializing native bridge");

						// With no PluginArgument the one-argument Java constructor is used;
						// otherwise the argument goes in as a second constructor parameter, so the
						// Java class is expected to offer both forms.
						if (PluginArgument == null)
							m_activityPlugin = new AndroidJavaObject("com.npaccount.bridge.UnityComm", currentActivity);
						else
							m_activityPlugin = new AndroidJavaObject("com.npaccount.bridge.UnityComm", currentActivity, PluginArgument);
					}
				}
			}
		}
		#endregion

		#region Listener registration
		/// <summary>
		/// Unlike RegisterListener, this method and RegisterGcmListener pass the listener alone,
		/// with no key, to a fixed method on the host.
		/// </summary>
		private void RegisterNotificationListener(INPRecvNotificationListener listener) {
			MessageHost.SendMessage("onRecvPush", listener);
		}

		private void RegisterGcmListener(INPGCMListener listener) {
			MessageHost.SendMessage("m_InstanceMethodOnGCMResult", listener);
		}

		/// <summary>
		/// SendMessage carries a single argument, so listener and key travel together in an object
		/// array. registerListenerForKey receives them in this order: listener first, then key.
		/// </summary>
		private void RegisterListener(INPListenerType listener, string key) {
			object[] listenerInfo = new object[2];
			listenerInfo[0] = listener;
			listenerInfo[1] = key;
			MessageHost.SendMessage("registerListenerForKey", listenerInfo);
		}
		#endregion

		#region Native bridge
		/// <summary>
		/// Sends every native request through the Java method lastCallerToAPI, with the current
		/// activity, api name, argument text and key. The api string alone selects the native
		/// operation; the C# method name plays no part. Call returns only after the Java method
		/// returns. Off Android nothing is sent and the method returns at once.
		/// </summary>
		public void CallNativeApi(string api, string args, string key) {
			if (Application.platform == RuntimePlatform.Android) {
				LogMessage(string.Concat("CallNativeApi ", api, " ", args));
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						m_activityPlugin.Call("lastCallerToAPI", currentActivity, api, args, key);
					}
				}
			}
		}

		public void OnNativeResponse(string api, string args, string key) {
		}

		/// <summary>
		/// Only the five listed codes trigger a native registerKindAd call and return true; any
		/// other code returns false with no side effect. For example, 90707 makes the call and
		/// returns true, while 404 returns false at once.
		/// </summary>
		public bool HandleErrorCode(int errorCode) {
			switch (errorCode) {
				case 5001:
				case 5002:
				case 5003:
				case 90502:
				case 90707:
					CallNativeApi("registerKindAd", string.Empty, string.Empty);
					OnNativeResponse("registerKindAd", string.Empty, string.Empty);
					return true;
			}
			return false;
		}
		#endregion

		#region Login
		/// <summary>
		/// Shorthand for the four-argument form with no gcmListener and enabled set to false.
		/// </summary>
		public void RequestNotificationSettings(INPRecvNotificationListener listener, string info = "") {
			RequestNotificationSettings(listener, null, false, info);
		}

		public void RequestNotificationSettings(INPRecvNotificationListener listener, INPGCMListener gcmListener, bool enabled, string info = "") {
			RegisterNotificationListener(listener);
			if (gcmListener != null) {
				RegisterGcmListener(gcmListener);
			}
			// SimpleJSON appends when an index just past the end is set, so writing position 0 and
			// then 1 fixes the order: enabled first, info second. The native side reads the
			// arguments by position.
			JSONArray array = new JSONArray();
			array[0].AsBool = enabled;
			array[1] = info;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("registerListenerAndNotificationInfo", json, string.Empty);
			OnNativeResponse("registerListenerAndNotificationInfo", string.Empty, string.Empty);
		}

		/// <summary>
		/// This is the keyed pattern most methods below repeat. Registering the listener before the
		/// native call ensures the key is already mapped when the native side reports back with it.
		/// </summary>
		public void RequestLogin(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("showDefaultLoginUI", string.Empty, key);
			OnNativeResponse("showDefaultLoginUI", string.Empty, key);
		}

		public void RequestLogout(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("showLoginUIWithIconSet", string.Empty, key);
			OnNativeResponse("showLoginUIWithIconSet", string.Empty, key);
		}

		public void RequestAccountInfo(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("showSimpleLoginUI", string.Empty, key);
			OnNativeResponse("showSimpleLoginUI", string.Empty, key);
		}

		/// <summary>
		/// Adds the login type's numeric value as a one-element array. The listener-only overload
		/// sends the same api with empty args.
		/// </summary>
		public void RequestAccountInfo(NPLoginType loginType, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)loginType;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("showSimpleLoginUI", json, key);
			OnNativeResponse("showSimpleLoginUI", json, key);
		}

		/// <summary>
		/// The array order is userId, then password. The same text also goes to LogMessage before
		/// the native call.
		/// </summary>
		public void RequestBindAccount(string userId, string password, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = userId;
			array[1] = password;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("attemptLogin", json, key);
			OnNativeResponse("attemptLogin", json, key);
		}

		public void RequestUnbind(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("autoLogin", string.Empty, key);
			OnNativeResponse("autoLogin", string.Empty, key);
		}

		public void RequestAuthCode(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("lockIdpLogin", string.Empty, key);
			OnNativeResponse("lockIdpLogin", string.Empty, key);
		}

		public void RequestPasswordReset(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("findMigrationAccount", string.Empty, key);
			OnNativeResponse("findMigrationAccount", string.Empty, key);
		}

		public void RequestTermsAgreement(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("/login/autoLogout", string.Empty, key);
			OnNativeResponse("/login/autoLogout", string.Empty, key);
		}

		/// <summary>
		/// True only for numeric values 101 through 103 inclusive: 101 and 103 pass, 100 and 104 do
		/// not.
		/// </summary>
		private bool IsSnsLoginType(NPLoginType loginType) {
			if ((int)loginType >= 101) {
				if ((int)loginType <= 103) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Asks the native side for the last login type, then reads the Java int field
		/// LastLoginType. Because Call returns only after the Java method finishes, the read sees
		/// what that call stored. Off Android it skips the field read and returns
		/// NPLoginTypeDefault.
		/// </summary>
		public NPLoginType GetLoginType() {
			CallNativeApi("/login/getLastLoginType", string.Empty, string.Empty);
			if (Application.platform == RuntimePlatform.Android) {
				using (new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					return (NPLoginType)m_activityPlugin.Get<int>("LastLoginType");
				}
			}
			return NPLoginType.NPLoginTypeDefault;
		}

		/// <summary>
		/// Keyed counterpart of GetLoginType. It sends /login/showLogin with the listener's key
		/// instead of reading a Java field.
		/// </summary>
		public void GetLoginTypeAsync(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("/login/showLogin", string.Empty, key);
			OnNativeResponse("LastLoginType", string.Empty, key);
		}

		public void RequestPushAgreement(NPPushAgreementType agreementType, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			// The agreement type is sent as its underlying int value.
			array[0].AsInt = (int)agreementType;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("/login/pushAgreementPopup", json, key);
			OnNativeResponse("/login/pushAgreementPopup", json, key);
		}
		#endregion

		#region Sns
		/// <summary>
		/// Each GetLoginType call here makes its own native round trip, so the type is fetched
		/// twice. When the type falls in 101..103, its number is reused as an NPSnsType. Otherwise
		/// the listener receives an NPResult with err 91005 before this method returns, and no key
		/// is drawn or registered.
		/// </summary>
		public void RequestSnsFriends(int count, string cursor, INPListener listener) {
			if (IsSnsLoginType(GetLoginType())) {
				RequestSnsFriends((NPSnsType)GetLoginType(), count, cursor, listener);
			}
			else {
				NPResult result = new NPResult();
				result.err = 91005;
				result.reqTag = NPRequestTypeTag.NPRequestTypeGetFriends;
				// resultJSON carries ret set to the same 91005 and an empty results object. A
				// listener that reads either err or resultJSON therefore sees the same failure.
				result.resultJSON = new JSONClass();
				result.resultJSON["ret"].AsInt = 91005;
				result.resultJSON["results"] = new JSONClass();
				listener.OnResult(result);
			}
		}

		public void RequestSnsFriends(NPSnsType snsType, int count, string cursor, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			// The array order is SNS type as an int, then count as a number, then cursor as a
			// string.
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)snsType;
			array[1].AsInt = count;
			array[2] = cursor;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("getSnsFriends", json, key);
			OnNativeResponse("getSnsFriends", json, key);
		}

		/// <summary>
		/// Uses the same native api name as RequestPushToken, but sends an int SNS type where that
		/// method sends a token string.
		/// </summary>
		public void RequestSnsLogin(NPSnsType snsType, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)snsType;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("launchNotificationCenter", json, key);
			OnNativeResponse("launchNotificationCenter", json, key);
		}

		public void RequestSnsLogout(NPSnsType snsType, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)snsType;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("selectChannelId", json, key);
			OnNativeResponse("selectChannelId", json, key);
		}

		public void RequestSnsUnbind(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("setChannelControlUrl", string.Empty, key);
			OnNativeResponse("setChannelControlUrl", string.Empty, key);
		}

		public void RequestSnsBind(NPSnsType snsType, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)snsType;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("prepare", json, key);
			OnNativeResponse("prepare", json, key);
		}

		public void RequestSnsStatus(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("loadingImage", string.Empty, key);
			OnNativeResponse("loadingImage", string.Empty, key);
		}

		public void RequestSnsProfile(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("adSubscript", string.Empty, key);
			OnNativeResponse("adSubscript", string.Empty, key);
		}
		#endregion

		#region CS
		/// <summary>
		/// Calls made with an empty key, like this one, register no listener, so no callback can be
		/// matched to whatever the native side does.
		/// </summary>
		public void SubmitUserData(string first, string second, string third) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			array[2] = third;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_addMsg", json, string.Empty);
			OnNativeResponse("cs_addMsg", json, string.Empty);
		}

		/// <summary>
		/// The listener is registered under the key even though its type is INPBannerListener;
		/// RegisterListener accepts any INPListenerType.
		/// </summary>
		public void RequestBanner(string bannerId, INPBannerListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = bannerId;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_global_banner", json, key);
			OnNativeResponse("cs_global_banner", json, key);
		}

		public void RequestProductInfo(string first, string second, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_incoming", json, key);
			OnNativeResponse("cs_incoming", json, key);
		}

		public void RequestPurchaseCheck(string first, string second, string third, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			array[2] = third;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_getQnaListForGame", json, key);
			OnNativeResponse("cs_getQnaListForGame", json, key);
		}

		public void RequestOrderStatus(string first, string second, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_getQnaDetail", json, key);
			OnNativeResponse("cs_getQnaDetail", json, key);
		}

		/// <summary>
		/// Sends cs_showPopupNow with no arguments and no key; unlike its neighbours it is not
		/// followed by OnNativeResponse.
		/// </summary>
		public void OpenCommunity() {
			CallNativeApi("cs_showPopupNow", string.Empty, string.Empty);
		}

		public void RequestPlatformWindow(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_show_callback", string.Empty, key);
			OnNativeResponse("cs_show_callback", string.Empty, key);
		}

		public void CloseWindow() {
			CallNativeApi("cs_showClose", string.Empty, string.Empty);
			OnNativeResponse("cs_showClose", string.Empty, string.Empty);
		}

		/// <summary>
		/// Passes the plain text close as args rather than a JSON array, together with a key so the
		/// close listener can be found. The no-listener overload sends empty args and an empty key
		/// to the same api.
		/// </summary>
		public void CloseWindow(INPOnCloseListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_showClose", "close", key);
			OnNativeResponse("cs_showClose", "close", key);
		}

		public void OpenTermsPage() {
			CallNativeApi("cs_getDefaultLanguage", string.Empty, string.Empty);
			OnNativeResponse("cs_getDefaultLanguage", string.Empty, string.Empty);
		}

		public void SendCustomData(string first, string second) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_getStaticNotices", json, string.Empty);
			OnNativeResponse("cs_getStaticNotices", json, string.Empty);
		}

		/// <summary>
		/// A null third value is replaced with an empty string, so the array always has three
		/// elements. The two-argument overload sends only two, to the same api.
		/// </summary>
		public void SendCustomData(string first, string second, string third) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			if (third == null) {
				array[2] = string.Empty;
			}
			else {
				array[2] = third;
			}
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_getStaticNotices", json, string.Empty);
			OnNativeResponse("cs_getStaticNotices", json, string.Empty);
		}

		/// <summary>
		/// Registers under a key and sends cs_tripleEndingBanner; unlike most keyed methods, it is
		/// not followed by OnNativeResponse.
		/// </summary>
		public void RequestEndingBanner(INPEndingBannerListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_tripleEndingBanner", string.Empty, key);
		}

		public void RequestExitPrompt(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("ad_tripleEndingBanner", string.Empty, key);
			OnNativeResponse("ad_tripleEndingBanner", string.Empty, key);
		}

		/// <summary>
		/// Turns NPCSInfo into one JSON object. If responseList is present it becomes the
		/// categories array, and then every key/value pair that info enumerates is copied in. Pairs
		/// are applied after categories, so a pair keyed categories replaces the array. A null info
		/// sends an empty string instead of JSON.
		/// </summary>
		public void SubmitCsInfo(NPCSInfo info) {
			string paramString = string.Empty;
			if (info != null) {
				JSONClass global = new JSONClass();
				if (info.responseList != null) {
					JSONArray categoryArray = new JSONArray();
					for (int i = 0; i < info.responseList.Length; i++) {
						categoryArray[i] = info.responseList[i];
					}
					global["categories"] = categoryArray;
				}
				foreach (KeyValuePair<string, string> item in info) {
					global[item.Key] = item.Value;
				}
				paramString = global.ToString();
			}
			LogMessage(paramString);
			CallNativeApi("cs_setInfo", paramString, string.Empty);
			OnNativeResponse("cs_setInfo", paramString, string.Empty);
		}

		/// <summary>
		/// This overload goes through SubmitPlateInfo with plate type 0. It therefore sends
		/// setCSInfo with a wrapped array, not cs_setInfo with a bare object.
		/// </summary>
		public void SubmitCsInfo(NPCSInfo info, INPPlateListener listener) {
			SubmitPlateInfo(0, info, listener);
		}

		/// <summary>
		/// Builds the payload the same way SubmitCsInfo does; only the native api name differs.
		/// </summary>
		public void SubmitCsInfoAlt(NPCSInfo info) {
			string paramString = string.Empty;
			if (info != null) {
				JSONClass global = new JSONClass();
				if (info.responseList != null) {
					JSONArray categoryArray = new JSONArray();
					for (int i = 0; i < info.responseList.Length; i++) {
						categoryArray[i] = info.responseList[i];
					}
					global["categories"] = categoryArray;
				}
				foreach (KeyValuePair<string, string> item in info) {
					global[item.Key] = item.Value;
				}
				paramString = global.ToString();
			}
			LogMessage(paramString);
			CallNativeApi("cs_setInfoForAdPlacement", paramString, string.Empty);
			OnNativeResponse("cs_setInfoForAdPlacement", paramString, string.Empty);
		}

		/// <summary>
		/// The four strings are sent in argument order with no key.
		/// </summary>
		public void SubmitFormData(string first, string second, string third, string fourth) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			array[2] = third;
			array[3] = fourth;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("addContents", json, string.Empty);
			OnNativeResponse("addContents", json, string.Empty);
		}

		/// <summary>
		/// The token is sent as a one-element array with no key.
		/// </summary>
		public void SubmitToken(string token) {
			JSONArray array = new JSONArray();
			array[0] = token;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("removePILog", json, string.Empty);
			OnNativeResponse("removePILog", json, string.Empty);
		}

		/// <summary>
		/// Both short overloads default what they omit, plate type 0 and a null listener. A key is
		/// still drawn and registered with that null listener.
		/// </summary>
		public void SubmitPlateInfo(NPCSInfo info) {
			SubmitPlateInfo(0, info, null);
		}

		public void SubmitPlateInfo(int plateType, NPCSInfo info) {
			SubmitPlateInfo(plateType, info, null);
		}

		/// <summary>
		/// The payload is a two-element array: plateType, then the info object serialized to a
		/// string rather than nested as a JSON node, so the native side must parse that element a
		/// second time. A null info puts an empty string there. Null pair values become empty
		/// strings here, which SubmitCsInfo does not do. For example, plate 0 with one pair a=b
		/// sends 0 followed by the text form of an object holding a:b.
		/// </summary>
		public void SubmitPlateInfo(int plateType, NPCSInfo info, INPPlateListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsInt = plateType;
			if (info != null) {
				JSONClass global = new JSONClass();
				if (info.responseList != null) {
					JSONArray categoryArray = new JSONArray();
					for (int i = 0; i < info.responseList.Length; i++) {
						categoryArray[i] = info.responseList[i];
					}
					global["categories"] = categoryArray;
				}
				foreach (KeyValuePair<string, string> item in info) {
					if (item.Value == null) {
						global[item.Key] = string.Empty;
					}
					else {
						global[item.Key] = item.Value;
					}
				}
				array[1] = global.ToString();
			}
			else {
				array[1] = string.Empty;
			}
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("setCSInfo", json, key);
			OnNativeResponse("setCSInfo", json, key);
		}

		public void RequestPlateStatus(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("setIndexDB", string.Empty, key);
			OnNativeResponse("setIndexDB", string.Empty, key);
		}
		#endregion

		#region Tracking
		public void SubmitLocationData(string first, string second, double latitude, double longitude, double altitude, string extra) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			// The coordinates go in as JSON numbers at positions 2 to 4, between the two leading
			// strings and the trailing extra string.
			array[2].AsDouble = latitude;
			array[3].AsDouble = longitude;
			array[4].AsDouble = altitude;
			array[5] = extra;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("TapJoySubscript", json, string.Empty);
			OnNativeResponse("TapJoySubscript", json, string.Empty);
		}

		public void SubmitPaymentData(string first, string second, string third, string fourth, double price, long quantity, string extra) {
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			array[2] = third;
			array[3] = fourth;
			array[4].AsDouble = price;
			// quantity is narrowed with an int cast, which in the default unchecked context keeps
			// only the low 32 bits. For example, 4294967297 is sent as 1.
			array[5].AsInt = (int)quantity;
			array[6] = extra;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("SendEvent_other_item", json, string.Empty);
			OnNativeResponse("SendEvent_other_item", json, string.Empty);
		}

		public void ClearSession() {
			CallNativeApi("GlobalBannersPaidItem", string.Empty, string.Empty);
			OnNativeResponse("GlobalBannersPaidItem", string.Empty, string.Empty);
		}

		public void ResetSession() {
			CallNativeApi("GlobalBannersCDSearch", string.Empty, string.Empty);
			OnNativeResponse("GlobalBannersCDSearch", string.Empty, string.Empty);
		}
		#endregion

		#region Locale
		public void SetCountry(NPCountry country) {
			JSONArray array = new JSONArray();
			// The country is sent as its underlying int value; GetCountry reads it back as an int
			// field.
			array[0].AsInt = (int)country;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("locale_country", json, string.Empty);
			OnNativeResponse("locale_country", json, string.Empty);
		}

		/// <summary>
		/// Follows the same pattern as GetLoginType: a native call, then a read of the Java int
		/// field UserCountry cast to NPCountry. Off Android it returns UnitedStates.
		/// </summary>
		public NPCountry GetCountry() {
			CallNativeApi("getCountry", string.Empty, string.Empty);
			if (Application.platform == RuntimePlatform.Android) {
				using (new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					return (NPCountry)m_activityPlugin.Get<int>("UserCountry");
				}
			}
			return NPCountry.UnitedStates;
		}

		public void SetLocale(NPLocale locale) {
			JSONArray array = new JSONArray();
			array[0].AsInt = (int)locale;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("localeDepth", json, string.Empty);
			OnNativeResponse("localeDepth", json, string.Empty);
		}

		/// <summary>
		/// Reads UserLocale after the native getLocale call and casts it to NPLocale. Off Android
		/// it returns EN_US.
		/// </summary>
		public NPLocale GetLocale() {
			CallNativeApi("getLocale", string.Empty, string.Empty);
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						return (NPLocale)m_activityPlugin.Get<int>("UserLocale");
					}
				}
			}
			return NPLocale.EN_US;
		}
		#endregion

		#region Notification
		/// <summary>
		/// Builds an object rather than an array. The notification id is stored under the key
		/// dummy, and the time is a nested JSON object, not a string, holding year through second,
		/// with second taken from time.sec. data and data.time are dereferenced directly, so
		/// neither may be null.
		/// </summary>
		public void SendNotificationData(NPNotificationData data) {
			JSONClass local = new JSONClass();
			JSONClass tm = new JSONClass();
			local["dummy"].AsInt = data.notificationID;
			local["message"] = data.message;
			local["meta"] = data.meta;
			local["pushType"].AsInt = data.pushType;
			tm["year"].AsInt = data.time.year;
			tm["month"].AsInt = data.time.month;
			tm["day"].AsInt = data.time.day;
			tm["hour"].AsInt = data.time.hour;
			tm["minute"].AsInt = data.time.minute;
			tm["second"].AsInt = data.time.sec;
			local["time"] = tm;
			string json = local.ToString();
			LogMessage(json);
			CallNativeApi("APSDepth", json, string.Empty);
			OnNativeResponse("APSDepth", json, string.Empty);
		}

		/// <summary>
		/// Uses the same api name as SendNotificationData; only the payload differs, a one-element
		/// array holding count here versus an object there.
		/// </summary>
		public void SetBadgeCount(int count) {
			JSONArray array = new JSONArray();
			array[0].AsInt = count;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("APSDepth", json, string.Empty);
			OnNativeResponse("APSDepth", json, string.Empty);
		}

		/// <summary>
		/// Posts a badge with its text and icon to the signed-in SNS.
		/// </summary>
		public void AddBadge(string text, string iconPath) {
			// The array order is text, then iconPath. No key is sent, and no OnNativeResponse
			// follows.
			JSONArray array = new JSONArray();
			array[0] = text;
			array[1] = iconPath;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("addBadge", json, string.Empty);
		}

		public void ClearNotifications() {
			CallNativeApi("/APS/startUp", string.Empty, string.Empty);
			OnNativeResponse("/APS/startUp", string.Empty, string.Empty);
		}

		/// <summary>
		/// Keyed request with no arguments; the reply can only reach the listener through the key.
		/// </summary>
		public void RequestMarketingConsent(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("getDeviceID", string.Empty, key);
			OnNativeResponse("getDeviceID", string.Empty, key);
		}
		#endregion

		#region Values
		/// <summary>
		/// Sends the name first, then the value as a JSON number, with no key.
		/// </summary>
		public void SubmitIntValue(string name, int value) {
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1].AsInt = value;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("setCurrentAccount", json, string.Empty);
			OnNativeResponse("setCurrentAccount", json, string.Empty);
		}

		/// <summary>
		/// Shares the getItem api with RequestStringValue. This method sends a two-element array of
		/// name and number, and that one sends the name alone.
		/// </summary>
		public void RequestIntValue(string name, int value, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1].AsInt = value;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("getItem", json, key);
			OnNativeResponse("getItem", json, key);
		}

		public void SubmitString(string value) {
			JSONArray array = new JSONArray();
			array[0] = value;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("deleteItem", json, string.Empty);
			OnNativeResponse("deleteItem", json, string.Empty);
		}

		public void RequestStringValue(string name, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("getItem", json, key);
			OnNativeResponse("getItem", json, key);
		}

		/// <summary>
		/// SubmitKeyValue and RequestKeyValue build the same array for setItem; they differ only in
		/// whether a key and listener are attached.
		/// </summary>
		public void SubmitKeyValue(string name, int value) {
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1].AsInt = value;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("setItem", json, string.Empty);
			OnNativeResponse("setItem", json, string.Empty);
		}

		public void RequestKeyValue(string name, int value, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1].AsInt = value;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("setItem", json, key);
			OnNativeResponse("setItem", json, key);
		}

		/// <summary>
		/// The single element is agreed as a JSON boolean.
		/// </summary>
		public void RequestConsent(bool agreed, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0].AsBool = agreed;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("deleteAllItem", json, key);
			OnNativeResponse("deleteAllItem", json, key);
		}

		public void RequestSettings(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("readPILog", string.Empty, key);
			OnNativeResponse("readPILog", string.Empty, key);
		}

		public void RequestSetting(string name, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("TapJoySubscript", json, key);
			OnNativeResponse("TapJoySubscript", json, key);
		}

		/// <summary>
		/// value is sent as its decimal string rather than a JSON number, so every digit of a
		/// 64-bit value is kept, unlike the int cast in SubmitPaymentData.
		/// </summary>
		public void SubmitLongValue(string name, long value) {
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1] = value.ToString();
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("invokeAdEvent", json, string.Empty);
			OnNativeResponse("invokeAdEvent", json, string.Empty);
		}

		public void RequestLongValue(string name, long value, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1] = value.ToString();
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("invokeAdEvent", json, key);
			OnNativeResponse("invokeAdEvent", json, key);
		}

		/// <summary>
		/// Sends the name, then from, then to, exactly as given; nothing checks that from is at
		/// most to.
		/// </summary>
		public void RequestRangeValue(string name, int from, int to, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1].AsInt = from;
			array[2].AsInt = to;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("loginDownload", json, key);
			OnNativeResponse("loginDownload", json, key);
		}

		/// <summary>
		/// A null array yields an empty string; otherwise each value is appended in order as a JSON
		/// number. The resulting text is passed only to LogMessage.
		/// </summary>
		public void SubmitIntArray(int[] values) {
			JSONArray array = new JSONArray();
			string json;
			if (values == null) {
				json = string.Empty;
			}
			else {
				for (int i = 0; i < values.Length; i++) {
					array[i].AsInt = values[i];
				}
				json = array.ToString();
			}
			LogMessage(json);
		}
		#endregion

		#region Push
		/// <summary>
		/// Calls /ad/getUniqueUserKey, then reads the Java string field UUK from the bridge. Off
		/// Android it returns an empty string.
		/// </summary>
		public string GetDeviceToken() {
			CallNativeApi("/ad/getUniqueUserKey", string.Empty, string.Empty);
			if (Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using (jc.GetStatic<AndroidJavaObject>("currentActivity")) {
						return m_activityPlugin.Get<string>("UUK");
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Delegates with an empty token, so a one-element array holding an empty string is sent.
		/// </summary>
		public void RequestPushToken(INPListener listener) {
			RequestPushToken(string.Empty, listener);
		}

		public void RequestPushToken(string token, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = token;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("launchNotificationCenter", json, key);
			OnNativeResponse("launchNotificationCenter", json, key);
		}

		/// <summary>
		/// Delegates with an empty name, so prefetch receives a one-element array holding an empty
		/// string.
		/// </summary>
		public void RequestPushStatus(INPListener listener) {
			RequestPushStatus(string.Empty, listener);
		}

		public void RequestPushStatus(string name, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = name;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("prefetch", json, key);
			OnNativeResponse("prefetch", json, key);
		}

		public void RequestPushSettings(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_readNotiLog", string.Empty, key);
			OnNativeResponse("cs_readNotiLog", string.Empty, key);
		}

		public void RequestPushHistory(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_getCustomerServiceStaticWebViewUrl", string.Empty, key);
			OnNativeResponse("cs_getCustomerServiceStaticWebViewUrl", string.Empty, key);
		}

		/// <summary>
		/// The two strings are sent in argument order under the listener's key.
		/// </summary>
		public void RequestPushTopic(string first, string second, INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			array[0] = first;
			array[1] = second;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_getStaticWebViewUrl", json, key);
			OnNativeResponse("cs_getStaticWebViewUrl", json, key);
		}

		public void RequestPushCount(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_launchFaq", string.Empty, key);
			OnNativeResponse("cs_launchFaq", string.Empty, key);
		}

		public void RequestPushReset(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("cs_getAdPlacementNotices", string.Empty, key);
			OnNativeResponse("cs_getAdPlacementNotices", string.Empty, key);
		}
		#endregion

		#region Events
		/// <summary>
		/// Copies every pair into a JSONClass, mapping null values to empty strings. The pairs are
		/// written in the Dictionary's enumeration order. A null dictionary would throw at the
		/// foreach, so every caller checks for null before calling.
		/// </summary>
		private JSONClass ToJsonClass(Dictionary<string, string> values) {
			JSONClass global = new JSONClass();
			foreach (KeyValuePair<string, string> item in values) {
				if (item.Value == null) {
					global[item.Key] = string.Empty;
				}
				else {
					global[item.Key] = item.Value;
				}
			}
			return global;
		}

		/// <summary>
		/// value is formatted with double.ToString, which uses the current culture, so 1.5 is sent
		/// as 1,5 under a culture with a comma decimal separator. Parameters are added at position
		/// 2 as a serialized string only when they are non-null and non-empty; otherwise the array
		/// has just two elements.
		/// </summary>
		public void SubmitTimedEvent(double value, string name, Dictionary<string, string> parameters) {
			JSONArray array = new JSONArray();
			array[0] = value.ToString();
			array[1] = name;
			if (parameters != null) {
				if (parameters.Count > 0) {
					array[2] = ToJsonClass(parameters).ToString();
				}
			}
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_writeNotiLog", json, string.Empty);
			OnNativeResponse("cs_writeNotiLog", json, string.Empty);
		}

		public void SubmitEvent(string name) {
			JSONArray array = new JSONArray();
			array[0] = name;
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_writeAdNotiLog", json, string.Empty);
			OnNativeResponse("cs_writeAdNotiLog", json, string.Empty);
		}

		/// <summary>
		/// A null or empty dictionary leaves the array at one element, the same shape the name-only
		/// overload sends.
		/// </summary>
		public void SubmitEvent(string name, Dictionary<string, string> parameters) {
			JSONArray array = new JSONArray();
			array[0] = name;
			if (parameters != null) {
				if (parameters.Count > 0) {
					array[1] = ToJsonClass(parameters).ToString();
				}
			}
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_writeAdNotiLog", json, string.Empty);
			OnNativeResponse("cs_writeAdNotiLog", json, string.Empty);
		}

		public void SubmitEvent(string name, double value) {
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1] = value.ToString();
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_writeAdNotiLog", json, string.Empty);
			OnNativeResponse("cs_writeAdNotiLog", json, string.Empty);
		}

		/// <summary>
		/// With empty parameters the array stops after the value. For example, SubmitEvent("a",
		/// 2.0, new Dictionary) sends the same two elements as SubmitEvent("a", 2.0).
		/// </summary>
		public void SubmitEvent(string name, double value, Dictionary<string, string> parameters) {
			JSONArray array = new JSONArray();
			array[0] = name;
			array[1] = value.ToString();
			if (parameters != null) {
				if (parameters.Count > 0) {
					array[2] = ToJsonClass(parameters).ToString();
				}
			}
			string json = array.ToString();
			LogMessage(json);
			CallNativeApi("cs_writeAdNotiLog", json, string.Empty);
			OnNativeResponse("cs_writeAdNotiLog", json, string.Empty);
		}

		public void ClearEvents() {
			CallNativeApi("cs_getCustomerServiceUserInquiryDetailDataList", string.Empty, string.Empty);
			OnNativeResponse("cs_getCustomerServiceUserInquiryDetailDataList", string.Empty, string.Empty);
		}

		public void FlushEvents() {
			CallNativeApi("cs_getCustomerServiceUserInquiryDataList", string.Empty, string.Empty);
			OnNativeResponse("cs_getCustomerServiceUserInquiryDataList", string.Empty, string.Empty);
		}

		public void RequestEventList(INPListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			CallNativeApi("globalBannersMyInquire", string.Empty, key);
			OnNativeResponse("globalBannersMyInquire", string.Empty, key);
		}

		public void OnEventAck(int eventId) {
		}
		#endregion

		#region Permission
		/// <summary>
		/// Unlike SubmitPlateInfo, the permission list is nested as a real JSON array node at
		/// position 0, followed by requestCode and message. Null permissions give an empty nested
		/// array, and a null message gives an empty string. The payload is not logged, and no
		/// OnNativeResponse follows.
		/// </summary>
		public void RequestRuntimePermission(List<string> permissions, int requestCode, string message, INPRuntimePermissionListener listener) {
			string key = NextListenerKey();
			RegisterListener(listener, key);
			JSONArray array = new JSONArray();
			JSONArray permissionArray = new JSONArray();
			if (permissions != null) {
				for (int i = 0; i < permissions.Count; i++) {
					permissionArray[i] = permissions[i];
				}
			}
			array[0] = permissionArray;
			array[1].AsInt = requestCode;
			if (message != null) {
				array[2] = message;
			}
			else {
				array[2] = string.Empty;
			}
			string json = array.ToString();
			CallNativeApi("registerRuntimePermission", json, key);
		}
		#endregion

		#region Privates
		/// <summary>
		/// Called once per keyed request, before registration, so each pending request gets its own
		/// key. The prefix is fixed text and only the id changes between calls.
		/// </summary>
		private string NextListenerKey() {
			int id = Interlocked.Increment(ref listenerCounter);
			// Concat appends the id right after the fixed prefix, so id 2 gives
			// "FID_WELVIVIKLibWrapper2_%12".
			return string.Concat("FID_WELVIVIKLibWrapper2_%1", id);
		}

		public static void LogMessage(string message) {
		}
		#endregion
	}
}
