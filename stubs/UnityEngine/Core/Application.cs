// Stand-in for UnityEngine.Application and RuntimePlatform (Unity engine): this program runs as a
// desktop player, not on Android; data lives in a folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Japanese = 22,
		Korean = 23,
		Chinese = 6,
		Unknown = 42
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		static string levelName = "";

		static string dataFolder;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static string bundleIdentifier
		{
			get { return "game"; }
		}

		public static int targetFrameRate { get; set; } = 30;

		public static bool runInBackground { get; set; }

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		/// <summary>The folder for PlayerPrefs and saved files: GAME_DATA_PATH when set, else
		/// "persistent" beside the program.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
		}

		public static string temporaryCachePath
		{
			get { return Path.GetTempPath(); }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static bool isLoadingLevel
		{
			get { return false; }
		}

		/// <summary>Set by the host when it quits; the loop ends.</summary>
		public static bool quitRequested { get; private set; }

		public static event Action<string> LevelLoadRequested;

		/// <summary>There are no scenes: the level's objects are destroyed (but for those kept by
		/// DontDestroyOnLoad) and the name is recorded.</summary>
		public static void LoadLevel(string name)
		{
			levelName = name;
			Engine.UnloadScene();
			Time.LevelLoaded();
			LevelLoadRequested?.Invoke(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation { isDone = true };
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}
	}
}
