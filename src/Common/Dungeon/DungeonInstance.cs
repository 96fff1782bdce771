using Common.ObjectManager;
using Common.Util;
using Game.Loot;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Common.Dungeon
{
	/// <summary>
	/// A run of a dungeon, made from its blueprint. It plays at one difficulty, floor after floor
	/// (the layout), through its wings (trials): a wing with stars is merged, the next wing opens
	/// once the one before is merged, and the boss wing opens when all are merged.
	/// </summary>
	public class DungeonInstance : CurrentActivityBase
	{
		public const string DifficultyKey = "difficulty";
		public const string FloorKey = "floor";

		private DungeonBlueprint blueprint;

		private int mapId;

		/// <summary>The index of the difficulty level played, into the blueprint's levels.</summary>
		public int difficulty;

		private float damageMultiplier = 1f;
		private float hitpointMultiplier = 1f;
		private int attempts;
		private bool started;
		private bool completed;
		private int layout = 1;
		private int[] wingStars;
		private string dungeonBoss;

		/// <summary>Set once the floor's intro banner has been shown.</summary>
		public bool LevelIntroShown;

		/// <summary>How many times the dungeon's walk-in cutscene plays.</summary>
		public int iapIntervals = 1;

		/// <summary>An instance kept from an earlier visit rather than made for this one.</summary>
		public bool isCached;

		public bool IsSessionFailed;

		public DungeonHighscore personalBest;

		public DungeonSessionTimer DungeonSessionTimer { get; private set; }

		/// <summary>The requests sent as the run ends (the way out after a lost elite run).</summary>
		private readonly System.Collections.Generic.List<Server.CompositeRequest> finalRequests = new System.Collections.Generic.List<Server.CompositeRequest>();

		public DungeonInstance(DungeonBlueprint blueprint)
		{
			this.blueprint = blueprint;
			wingStars = new int[Mathf.Max(0, blueprint.trials)];
		}

		/// <summary>The dungeon of the blueprint tables on the given map.</summary>
		public static DungeonInstance Create(int dungeonId, int mapId)
		{
			DungeonInstance instance = (DungeonInstance)ObjectManagerHub.Instance.Static.DungeonFactory.GetInstance(dungeonId);
			instance.mapId = mapId;
			return instance;
		}

		public override int GetActivityId()
		{
			return blueprint.id;
		}

		public int GetId()
		{
			return blueprint.id;
		}

		public bool IsEliteDungeon
		{
			get { return blueprint.elite; }
		}

		public bool isLevelOnlyDungeon()
		{
			return blueprint.levelOnly;
		}

		public bool IsDungeon()
		{
			return !blueprint.levelOnly;
		}

		public DungeonBlueprintEnemyInfo GetEnemyInfo()
		{
			return blueprint.enemyInfo;
		}

		public DungeonStats DungeonStats
		{
			get { return dungeonStats; }
		}

		#region Difficulty

		/// <summary>
		/// Plays at the difficulty level, with the best results kept there: the wings' stars
		/// (StarRatings) and the best run the server holds.
		/// </summary>
		public void SetDifficulty(int level)
		{
			difficulty = level;
			for (int wing = 0; wing < wingStars.Length; wing++)
			{
				wingStars[wing] = ObjectManagerHub.Instance.StarRatings.GetStarRatings(GetId(), difficulty, wing);
			}
			DungeonInfo info = ObjectManagerHub.Instance.DungeonManager.GetInfo(difficulty, GetId());
			personalBest = info != null && info.highscore > 0 ? new DungeonHighscore(info.highscore, info.star_rating) : null;
		}

		/// <summary>
		/// Takes the enemy multipliers of the chosen difficulty level; without levels they stay 1.
		/// </summary>
		public void SetDynamicDifficulty()
		{
			if (difficulty >= 0 && difficulty < blueprint.difficultyLevels.Length)
			{
				damageMultiplier = blueprint.difficultyLevels[difficulty].damageMultiplier;
				hitpointMultiplier = blueprint.difficultyLevels[difficulty].hitpointMultiplier;
			}
			else
			{
				damageMultiplier = hitpointMultiplier = 1f;
			}
		}

		public float GetDifficultyDamageMultiplier()
		{
			return damageMultiplier;
		}

		public float GetDifficultyHitpointMultiplier()
		{
			return hitpointMultiplier;
		}

		#endregion

		#region Session

		public void IncreaseAttemptCounter()
		{
			attempts++;
		}

		/// <summary>Resumes a run the server knows: its difficulty and floor.</summary>
		public void CreateDungeonFromReply(JObject reply)
		{
			difficulty = reply.Value<int?>(DifficultyKey) ?? difficulty;
			layout = reply.Value<int?>(FloorKey) ?? layout;
			SetDynamicDifficulty();
			StartDungeon();
		}

		/// <summary>
		/// Makes this run the current activity, with its own loot, stats, floor counts and session
		/// clock.
		/// </summary>
		public void StartDungeon()
		{
			if (started)
			{
				return;
			}
			started = true;
			SetDynamicDifficulty();
			lootManager = new LootManager();
			// The run's loot waits for its droppers: the server draws it from the dungeon's loot
			// table at the difficulty, for the hero's class.
			Server.GameServer.Send(LootManager.GetLootCommand, new JObject { { "Key", GetId() }, { "Level", difficulty }, { "ShipClass", (int)ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetClass() } }, lootManager.OnPuzzleEndResponse);
			floorObserver = new DungeonFloorObserver();
			CheckAndCreateDungeonStats();
			DungeonSessionTimer = new DungeonSessionTimer();
			if (ObjectManagerHub.Instance.currentActivity.mActivity != this)
			{
				ObjectManagerHub.Instance.currentActivity.SetActivity(this);
			}
		}

		public bool Started()
		{
			return started;
		}

		public void AddFinalRequest(Server.CompositeRequest request)
		{
			finalRequests.Add(request);
		}

		/// <summary>The hero leaves the dungeon by its start room's exit: the run ends won and the
		/// world map loads.</summary>
		public void WinLevel()
		{
			EndGameSession(true);
			Common.UI.LoadingScreen.Show(ObjectManagerHub.WorldMapScene, null, Common.UI.LoadingScreen.Mode.Full);
		}

		/// <summary>The run ends here (lost unless success): it is no longer the current activity.</summary>
		public void EndGameSession(bool success)
		{
			IsSessionFailed = !success;
			ObjectManagerHub.Instance.currentActivity.ClearActivity();
		}

		/// <summary>
		/// A hero already in play comes into the floor just loaded anew: the floor's game manager
		/// spawns it at the floor's spawn point, with full health and mana.
		/// </summary>
		public void ResetHero(Common.Hero.Hero hero)
		{
			Game.Core.GameManager.GetGameManagerInstance().SpawnPlayer(hero);
		}

		public void CheckAndCreateDungeonStats()
		{
			if (dungeonStats == null)
			{
				dungeonStats = new DungeonStats();
			}
		}

		/// <summary>Sets up the buildings of the blueprint on the floor just loaded.</summary>
		public void TrySpawnBuildings()
		{
			foreach (string path in blueprint.buildings)
			{
				GameObject building = ResourceUtil.Load<GameObject>(path, true);
				if (building == null)
				{
					Logger.LogError("Dungeon building not found: " + path, LoggerCategory.NO_CATEGORY);
				}
			}
		}

		public void SetDungeonBoss(string localizationId)
		{
			dungeonBoss = localizationId;
		}

		/// <summary>
		/// All encounters of the floor are done: the wing played is merged with a star rating from
		/// its score, and the best score is kept, here, in the star ratings and on the server,
		/// whose answer tells the dungeons it unlocked. The last wing completes the dungeon.
		/// </summary>
		public void AddHighScore()
		{
			CheckAndCreateDungeonStats();
			int score = dungeonStats.GetPointsEarned();
			int wing = GetNextArenaWing();
			int stars = GetStarsForScore(score);
			if (wing < wingStars.Length)
			{
				wingStars[wing] = Mathf.Max(wingStars[wing], stars);
			}
			if (personalBest == null || score > personalBest.score)
			{
				personalBest = new DungeonHighscore(score, stars);
				Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.DungeonEvent(Common.EventManagement.DungeonEventType.HighscoreUpdated, this));
			}
			ObjectManagerHub.Instance.StarRatings.AddStar(GetId(), difficulty, wing, stars);
			JObject result = new JObject { { DungeonManager.MapIdKey, difficulty }, { DungeonManager.DungeonIdKey, GetId() }, { "wing", wing }, { "score", score }, { "stars", stars } };
			Server.GameServer.Send(DungeonManager.HighscoreCommand, result, ObjectManagerHub.Instance.DungeonManager.ApplyDungeonList);
			completed = IsArenaWingUnlocked();
		}

		/// <summary>A star for each star score of the difficulty that the score reaches.</summary>
		private int GetStarsForScore(int score)
		{
			int[] starScores = difficulty < blueprint.difficultyLevels.Length ? blueprint.difficultyLevels[difficulty].starScores : new int[0];
			return System.Array.FindAll(starScores, needed => score >= needed).Length;
		}

		public bool dungeonHasBeenCompleted()
		{
			return completed;
		}

		public bool HasHighScore()
		{
			return personalBest != null;
		}

		public int GetNumberOfStars()
		{
			return personalBest != null ? personalBest.stars : 0;
		}

		#endregion

		#region Floors and wings

		public bool IsStartingFloor()
		{
			return layout == 1;
		}

		/// <summary>The floor number, from 1.</summary>
		public int GetDungeonLayout()
		{
			return layout;
		}

		/// <summary>Back to the first floor, with its intro still to show.</summary>
		public void InitializeLayout()
		{
			layout = 1;
			LevelIntroShown = false;
		}

		public string GetLevelName()
		{
			return blueprint.idString;
		}

		public string GetIntroString()
		{
			return LocaUtil.GetText(blueprint.idString);
		}

		public int CurrentLevel()
		{
			return mapId;
		}

		public int CurrentSubLevel()
		{
			return blueprint.id;
		}

		public int GetTrialCount()
		{
			return wingStars.Length;
		}

		public int GetStars(int wing)
		{
			return wingStars[wing];
		}

		public bool WasWingMerged(int wing)
		{
			return wing < wingStars.Length && wingStars[wing] > 0;
		}

		public int WingMergeCount(int wing)
		{
			return wing < wingStars.Length ? wingStars[wing] : 0;
		}

		public bool IsWingAvailable(int wing)
		{
			return wing == 0 || WasWingMerged(wing - 1);
		}

		/// <summary>The first wing not yet merged; the trial count once all are.</summary>
		public int GetNextArenaWing()
		{
			int wing = 0;
			while (wing < wingStars.Length && wingStars[wing] > 0)
			{
				wing++;
			}
			return wing;
		}

		/// <summary>The run is played in wings (the start room's teleporters lead to them).</summary>
		public bool IsGreenRoomAllowed()
		{
			return wingStars.Length > 0;
		}

		/// <summary>The wing played now: the first one not yet merged.</summary>
		public DungeonWing CurrentWing
		{
			get { return new DungeonWing(GetNextArenaWing()); }
		}

		public bool IsArenaWingUnlocked()
		{
			return GetNextArenaWing() >= wingStars.Length;
		}

		/// <summary>Each merged wing ended with its villain beaten.</summary>
		public int GetTotalVillainKills()
		{
			int kills = 0;
			for (int i = 0; i < wingStars.Length; i++)
			{
				if (wingStars[i] > 0)
				{
					kills++;
				}
			}
			return kills;
		}

		/// <summary>The key of the dungeon's boss in quests: the dungeon id.</summary>
		public int GetBossKey()
		{
			return blueprint.id;
		}

		/// <summary>A wing's boss fell: told to the game like the dungeon's own boss.</summary>
		public void OnWingBossDeath()
		{
			Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.DungeonEvent(Common.EventManagement.DungeonEventType.BossKilled, this));
		}

		/// <summary>The dungeon's boss fell.</summary>
		public void OnBossDeath()
		{
			Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.DungeonEvent(Common.EventManagement.DungeonEventType.BossKilled, this));
		}

		/// <summary>A debug skip moved the run on: the session no longer counts.</summary>
		public void Cheater()
		{
			IsSessionFailed = true;
		}

		#endregion
	}
}
