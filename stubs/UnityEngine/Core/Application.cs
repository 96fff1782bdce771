// Stand-in for UnityEngine.Application and RuntimePlatform (Unity engine): this program runs as a
// desktop player, not on Android; data lives in a folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		English = 10
	}

	public static class Application
	{
		static string levelName = "";

		static string dataFolder;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static string version
		{
			get { return "1.0"; }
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

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		/// <summary>Set by the host when it quits; the loop ends.</summary>
		public static bool quitRequested { get; private set; }

		/// <summary>There are no scenes: the level's objects are destroyed (but for those kept by
		/// DontDestroyOnLoad) and the name is recorded; the next frame sends OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name)
		{
			levelName = name;
			Engine.UnloadScene();
			Time.LevelLoaded();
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
