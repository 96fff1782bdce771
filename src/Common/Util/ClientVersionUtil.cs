using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The game's version, and the version the game last saved on this device for the player.
	/// </summary>
	public static class ClientVersionUtil
	{
		private const string SavedVersionKey = "client_version";

		public static string GetClientVersion()
		{
			return Application.version;
		}

		/// <summary>
		/// True when another version was saved; with none saved there is nothing it changed from.
		/// </summary>
		public static bool IsVersionChanged()
		{
			return PlayerPrefsUtil.HasKey(SavedVersionKey) && PlayerPrefsUtil.GetString(SavedVersionKey) != GetClientVersion();
		}

		public static void SaveClientVersion()
		{
			PlayerPrefsUtil.SetString(SavedVersionKey, GetClientVersion());
		}
	}
}
