using System;
using Common.Util;
using Login;
using Server;
using UIManagement;
using UnityEngine;

namespace Common.ObjectManager
{
	/// <summary>
	/// The game's hub: the object of the first scene that starts the services and through which
	/// the rest of the game reaches them. It lives for the whole run.
	/// </summary>
	public partial class ObjectManagerHub : MonoBehaviour
	{
		/// <summary>
		/// The setting that names a game server URL on this machine; without it the game plays
		/// against the local DummyServer.
		/// </summary>
		public const string ServerUrlSetting = "GAME_SERVER_URL";

		public static ObjectManagerHub Instance { get; private set; }

		/// <summary>The names of the levels that are no dungeon.</summary>
		public static string VillageScene = "Village";
		public static string WorldMapScene = "GLOBAL_MAP";

		public ServerType serverType { get; private set; }

		public EnvironmentManager environmentManager { get; private set; }

		public UIManager DialogManager { get; private set; }

		public HockeyApp HockeyApp { get; private set; }

		public RequestLog Event { get; private set; }

		public DataService DataServ { get; private set; }

		public UpdateService UpdateServ { get; private set; }

		public bool IsQuitting { get; private set; }

		private void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			Logger.Log("[ObjectManagerHub] Starting the services", LoggerCategory.OM);

			Event = new RequestLog();
			DataServ = new DataService();
			UpdateServ = new UpdateService();
			StartServer();
			environmentManager = new EnvironmentManager(serverType);
			HockeyApp = new HockeyApp();
			HockeyApp.Initialize();
			StartPlatform();
			StartData();
			StartEconomy();
			StartSkills();
			StartNpc();
			StartVillage();
			StartTutorial();
			StartUI();
			DialogManager = new UIManager();
			DialogManager.Initialize();
			StartAudio();
			StartCombat();
		}

		private void StartServer()
		{
			string url = Environment.GetEnvironmentVariable(ServerUrlSetting);
			if (string.IsNullOrEmpty(url))
			{
				serverType = ServerType.Dummy;
				GameServer.CreateDummyServer();
				ClientConfig.SetLocal();
			}
			else
			{
				serverType = ServerType.Remote;
				GameServer.Create();
				GameServer.Init(() => Logger.Log("[ObjectManagerHub] Game server ready: " + url, LoggerCategory.INIT));
			}
		}

		/// <summary>
		/// Opens the login screen.
		/// </summary>
		public void ShowLoginUI()
		{
			DialogManager.ShowDialog(DIALOG_TYPE.LOGIN, null);
		}

		/// <summary>
		/// Back to the title: every dialog closes, the server starts again and the login begins
		/// anew.
		/// </summary>
		public void GotoTitle()
		{
			Logger.Log("[ObjectManagerHub] Back to the title", LoggerCategory.OM);
			DialogManager.CloseAllDialogs(true);
			GameServer.Reset();
			GameServer.Shutdown();
			StartServer();
			new DeviceLogin();
		}

		private void OnApplicationQuit()
		{
			IsQuitting = true;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}
	}
}
