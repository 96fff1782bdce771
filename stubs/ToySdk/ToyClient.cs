// Stand-in for the Toy sign-in SDK (a platform sign-in service). Initialize runs its steps over the
// next frames (initialized, then the country fetched) and reports each one; the terms step
// answers accepted; a device login answers the device's account, which is kept in PlayerPrefs
// under "login" (clearing that key logs the device out).
using System;
using UnityEngine;

namespace ToySdk
{
	public static class ToyClient
	{
		public const string DeviceAccountKey = "login";

		public static event Action Initialized;

		public static event Action CountryFetched;

		public static bool IsInitialized { get; private set; }

		public static string Country { get; private set; }

		public static string Language { get; set; }

		static ToyRunner runner;

		public static void Initialize()
		{
			if (runner != null)
			{
				return;
			}
			IsInitialized = false;
			Country = null;
			GameObject host = new GameObject("ToySdk");
			UnityEngine.Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<ToyRunner>();
		}

		public static void CheckTerms(Action<bool> onResult)
		{
			onResult(IsInitialized);
		}

		public static void DeviceLogin(Action<string, string> onSuccess, Action<string> onFailure)
		{
			if (!IsInitialized)
			{
				onFailure("toy_not_initialized");
				return;
			}
			string account = PlayerPrefs.GetString(DeviceAccountKey);
			if (string.IsNullOrEmpty(account))
			{
				account = "device-" + SystemInfo.deviceUniqueIdentifier + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
				PlayerPrefs.SetString(DeviceAccountKey, account);
			}
			onSuccess(account, Guid.NewGuid().ToString("N"));
		}

		class ToyRunner : MonoBehaviour
		{
			int step;

			void Update()
			{
				step++;
				if (step == 1)
				{
					IsInitialized = true;
					Initialized?.Invoke();
				}
				else if (step == 2)
				{
					Country = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
					CountryFetched?.Invoke();
					enabled = false;
				}
			}
		}
	}
}
