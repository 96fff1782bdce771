/*
 * Wraps a crash-reporting component. Initialize adds it to the game server with the Android app ID
 * and secret from the string table, then logs the ID under INIT. HandleLog then forwards each log
 * message, stack trace and type to it.
 */
namespace Common.ObjectManager
{
	using Common.Util;
	using Server;
	using UnityEngine;

	public class HockeyApp
	{
		/*========================
		 * private property
		 *=======================*/
		private global::HockeyApp.HockeyAppIntegration hockeyApp;
		private string ANDROID_ID = Helpers.StringTable.GetString2(21171);
		private string ANDROID_SECRET = Helpers.StringTable.GetString2(21236);
		/*========================
		 * public method
		 *=======================*/
		public void Initialize()
		{
			hockeyApp = GameServer.AddComponent<global::HockeyApp.HockeyAppAndroid>();
			hockeyApp.appID = ANDROID_ID;
			hockeyApp.secret = ANDROID_SECRET;

			Common.Util.Logger.Log (string.Format( Helpers.StringTable.GetString2(21120), ANDROID_ID ), LoggerCategory.INIT);
		}

		public void HandleLog(string condition, string stackTrace , LogType type)
		{
			// hockeyApp is only assigned in Initialize, so calling this first throws a
			// NullReferenceException.
			hockeyApp.OnHandleLogCallback (condition, stackTrace, type);
		}
	}
}
