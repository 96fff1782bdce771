using System.Collections;
using System.IO;
using System;
using ClientData;
using Common.Achievements;
using Common.Banner;
using Common.Dungeon;
using Common.GlobalModifier;
using Common.Hero;
using Common.Item;
using Common.Messaging;
using Common.Social;
using Common.Tracking;
using Common.Util;
using Game.Audio;
using Game.Core;
using Game.Skill;
using GameDataEditor;
using IconRendering;
using Login;
using Newtonsoft.Json.Linq;
using Server;
using Tutorial;
using UIManagement;
using UnityEngine;
using Village.Buildings;
using Village.Familytree;

namespace Common.ObjectManager
{
	/// <summary>
	/// The game's hub: the object of the first scene that starts the services and through which
	/// the rest of the game reaches them. It lives for the whole run.
	/// </summary>
	public class ObjectManagerHub : MonoBehaviour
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
			currentActivity.ClearActivity();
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
			// The chat's connection ends with the game.
			if (SocketChatController != null)
			{
				SocketChatController.OnDisconnected();
			}
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>The game's event tracker (Tapjoy).</summary>
		public IEventTracker MetricsTracker { get; private set; }

		public RenderingStateFactory RenderingStateFactory { get; private set; }

		/// <summary>The chat client (the side menu's chat panel).</summary>
		public Common.Chat.SocketChatController SocketChatController { get; private set; }

		/// <summary>The purchases with money, through the platform's store.</summary>
		public Common.Store.StoreManager StoreManager { get; private set; }

		void StartPlatform()
		{
			RenderingStateFactory = new RenderingStateFactory();
			MetricsTracker = new TrackerRouter();
			StoreManager = new Common.Store.StoreManager();
			SocketChatController = new Common.Chat.SocketChatController();
		}

		/// <summary>The name of the data bundle beside the game's streaming assets.</summary>
		public const string StaticDataBundle = "staticdata";

		/// <summary>False: the game's data come from the blueprint tables (Static), not from assets.</summary>
		public static bool IsAssetBased { get { return false; } }

		public Static Static { get; private set; }

		/// <summary>
		/// Creates the static data and loads every table to the end, in this call, before any
		/// other service reads them. The bundle stays set for the tables read later. The cost
		/// modifiers come first: the building table's costs are read through them.
		/// </summary>
		void StartData()
		{
			Logic = new GlobalModifiers();
			Static = new Static();
			Static.SetBundle(AssetBundle.CreateFromFile(Path.Combine(Application.streamingAssetsPath, StaticDataBundle)));
			IEnumerator loading = Static.LoadBlueprints();
			while (loading.MoveNext())
			{
			}
			Logger.Log("[ObjectManagerHub] Static data loaded", LoggerCategory.OM);
		}

		public InventoryManager InventoryManager { get; private set; }

		public MessageManager MessageManager { get; private set; }

		public ClientVariables ClientVariables { get; private set; }

		/// <summary>The logged-in player; null until a login names one (SetPlayer).</summary>
		public PlayerInfo Player { get; private set; }

		/// <summary>The objects the screens made for themselves (silent hero clones).</summary>
		public CacheManager CacheManager { get; private set; }

		/// <summary>The player's friends (friend requests answered from the mailbox).</summary>
		public FriendManager FriendManager { get; private set; }

		/// <summary>The platform account's social network.</summary>
		public SocialManager SocialManager { get; private set; }

		/// <summary>Friend events are tracked for a logged-in player.</summary>
		public bool IsFriendTrackingEnabled()
		{
			return Player != null;
		}

		/// <summary>The game's shops, whose offers are paid with the game's currencies.</summary>
		public Common.Shop.ShopManager ShopManager { get; private set; }

		void StartEconomy()
		{
			ShopManager = new Common.Shop.ShopManager();
			InventoryManager = new InventoryManager();
			MessageManager = new MessageManager();
			ClientVariables = new ClientVariables();
			CacheManager = new CacheManager();
			FriendManager = new FriendManager();
			SocialManager = new SocialManager();
		}

		/// <summary>
		/// The login named the player: from now on the player's values are kept under its id.
		/// </summary>
		public void SetPlayer(string userId)
		{
			Player = new PlayerInfo(userId);
			MetricsTracker.TrackLabel(userId);
			LoadPlayer();
		}

		/// <summary>
		/// Asks the game server for the player's state, and each manager takes its part: the name,
		/// heroes, skills, client variables, messages, family tree, dungeons, items, buildings, wallet
		/// and quests. The tutorial's values are kept per player, so they are read again. The last
		/// answer logs what arrived.
		/// </summary>
		void LoadPlayer()
		{
			TutorialManager.LoadFromJson(null);
			GameServer.Send("player/get_nickname", null, nickname => Player.SetName(nickname.Value<string>("nickname")));
			HeroManager.RequestHeroList();
			SkillManager.RequestSkills();
			ClientVariables.FetchVariables();
			MessageManager.Uninitialize();
			MessageManager.Initialize();
			FamilyTree.RequestTraitPaths();
			DungeonManager.RequestDungeonList();
			InventoryManager.GetDungeonKeys().RequestKeyRefresh();
			GameServer.Send("item/all", null, InventoryManager.SetItems);
			GameServer.Send("timedchest/all", null, TimedChestManager.SetChests);
			ShopManager.RequestShops();
			FriendManager.RequestFriends();
			AchievementManager.RequestAchievements();
			StoreManager.RefreshStore();
			GameServer.Send("building/all", null, village =>
			{
				foreach (JToken building in village["buildings"])
				{
					int id = building.Value<int>("id");
					BuildingManager.AddBuilding((BUILDING_IDs)id, (BuildingBlueprint)Static.BuildingInfo.GetBlueprint(id), building.Value<int>("level"), building.Value<int>("xp"));
				}
			});
			GameServer.Send("inventory/get", null, wallet =>
			{
				Currencies currencies = InventoryManager.GetCurrencies();
				foreach (JToken currency in wallet["currencies"])
				{
					currencies.SetAmount((CURRENCY_IDs)currency.Value<int>("id"), currency.Value<int>("amount"), currency.Value<int>("cap"));
				}
				HeroManager.EnsureActiveHero();
			});
			// The quests after the wallet: the wallet's loading is no skull gain to their objectives.
			GameServer.Send(ScriptLocalization.content_quest_path, null, quests =>
			{
				QuestList.Unsubscribe();
				QuestList.Initialize(quests);
				Currencies currencies = InventoryManager.GetCurrencies();
				Logger.Log(string.Format("[ObjectManagerHub] Player state of {0}: {1} heroes (active: {2}), {3} skills, wallet gold {4} souls {5} skulls {6} xp {7}, {8} quests, {9} messages, village level {10}",
					Player.GetId(), HeroManager.GetAliveHeroCount(), HeroManager.GetActiveHero() == null ? "none" : HeroManager.GetActiveHero().getHeroData().name,
					SkillManager.GetSkillIds().Count, currencies.GetAmount(CURRENCY_IDs.GOLD), currencies.GetAmount(CURRENCY_IDs.SOULS),
					currencies.GetAmount(CURRENCY_IDs.SKULLS), currencies.GetAmount(CURRENCY_IDs.XP), QuestList.GetQuests().Count,
					MessageManager.GetMessages().Count, BuildingManager.VillageLevel()), LoggerCategory.OM);
			});
		}

		public SkillManager SkillManager { get; private set; }

		void StartSkills()
		{
			SkillManager = new SkillManager();
		}

		public CurrentActivity currentActivity { get; private set; }

		public DungeonManager DungeonManager { get; private set; }

		public TransientInfo TransientInfo { get; private set; }

		/// <summary>The arenas and the player's way into them.</summary>
		public ArenaManager ArenaManager { get; private set; }

		/// <summary>The player's best stars per dungeon, difficulty and wing.</summary>
		public WorldMap.StarRatings StarRatings { get; private set; }

		/// <summary>
		/// Creates the idle activity holder, the dungeon list, the arenas, the star ratings and the
		/// transient settings.
		/// </summary>
		void StartNpc()
		{
			currentActivity = new CurrentActivity();
			DungeonManager = new DungeonManager();
			ArenaManager = gameObject.AddComponent<ArenaManager>();
			StarRatings = new WorldMap.StarRatings();
			TransientInfo = new TransientInfo();
		}

		public HeroManager HeroManager { get; private set; }

		public BuildingManager BuildingManager { get; private set; }

		public ZoneController ZoneController { get; private set; }

		public Village.TimedChests.TimedChestManager TimedChestManager { get; private set; }

		/// <summary>The global cost modifiers (building upgrade costs...).</summary>
		public GlobalModifiers Logic { get; private set; }

		public BannerManager BannerManager { get; private set; }

		public NotificationManager notificationManager { get; private set; }

		/// <summary>The player's family tree: the trait paths and their special traits.</summary>
		public FamilyTree FamilyTree { get; private set; }

		/// <summary>
		/// Creates the village's managers; they stay empty until the player's data fills them,
		/// but for the buildings, which stand at their first level of the building table.
		/// </summary>
		void StartVillage()
		{
			HeroManager = new HeroManager();
			BuildingManager = new BuildingManager();
			ZoneController = new ZoneController();
			TimedChestManager = new Village.TimedChests.TimedChestManager();
			foreach (BuildingBlueprint building in Static.BuildingInfo.GetBlueprints())
			{
				BuildingManager.AddBuilding((BUILDING_IDs)building.id, building, building.levels[0].level, 0);
			}
			BannerManager = new TapjoyBannerManager();
			notificationManager = new NotificationManager();
			FamilyTree = new FamilyTree();
		}

		public TutorialManager TutorialManager { get; private set; }

		/// <summary>The saved mark that the tutorial dungeon is still to be played.</summary>
		public TutorialDungeonFlag pContent { get; private set; }

		/// <summary>The player's statistics (the tutorial dungeon's skulls).</summary>
		public Common.Stats.StatManager StatManager { get; private set; }

		/// <summary>
		/// Creates the tutorial manager and loads its values (from PlayerPrefs, kept per player once
		/// a player is set). The tutorial stays inactive until a scene's tutorial control turns it on.
		/// </summary>
		void StartTutorial()
		{
			StatManager = new Common.Stats.StatManager();
			pContent = new TutorialDungeonFlag();
			TutorialManager = new TutorialManager();
			TutorialManager.LoadFromJson(null);
		}

		/// <summary>The game data editor's rows (the shop badges' icons).</summary>
		public GDEDataManager GDEDataManager { get; private set; }

		public DecorationUtil decorationUtil { get; private set; }

		/// <summary>The player's HUD layout choices (the joystick's hand and mode).</summary>
		public HudSettings HudSettings { get; private set; }

		private PlayerProgression playerProgression;

		/// <summary>The player's level and experience, read from the wallet (made on first use).</summary>
		public PlayerProgression PlayerProgression
		{
			get
			{
				if (playerProgression == null && InventoryManager != null)
				{
					playerProgression = new PlayerProgression(InventoryManager.GetCurrencies(), Static.PlayerLevels);
				}
				return playerProgression;
			}
		}

		/// <summary>The dungeon floor being played (the HUD reads its rules).</summary>
		public FloorManager FloorManager { get; private set; }

		/// <summary>The achievements' events.</summary>
		public AchievementManager AchievementManager { get; private set; }

		void StartUI()
		{
			GDEDataManager = new GDEDataManager();
			decorationUtil = new DecorationUtil();
			HudSettings = new HudSettings();
			AchievementManager = new AchievementManager();
			FloorManager = new FloorManager();
		}

		public SfxManager SFXM { get; private set; }

		public MapManager mapManager { get; private set; }

		/// <summary>
		/// Creates the map data (the sound manager's Awake asks for it), then the sound manager from
		/// its prefab; it survives scene loads.
		/// </summary>
		void StartAudio()
		{
			mapManager = new MapManager();
			SFXM = SfxManager.CreateSfxManager();
		}

		/// <summary>The camera of the scene in play; its game manager sets it when it wakes.</summary>
		public CameraControl CameraControl { get; set; }

		/// <summary>The characters in play, the hero under CharacterManager.IDs.PLAYER.</summary>
		public CharacterManager CombatStatus { get; private set; }

		/// <summary>The quest objectives that follow the hero in play.</summary>
		public Common.Quest.QuestController QuestController { get; private set; }

		/// <summary>The player's story and daily quests, as the server last sent them.</summary>
		public Common.Quest.QuestList QuestList { get; private set; }

		/// <summary>The exit of the floor in play.</summary>
		public Game.Util.ExitManager ExitManager { get; private set; }

		void StartCombat()
		{
			CombatStatus = new CharacterManager();
			ExitManager = new Game.Util.ExitManager();
			QuestController = new Common.Quest.QuestController();
			QuestList = new Common.Quest.QuestList();
		}
	}
}
