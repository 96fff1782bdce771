using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Game.Arena;
using Game.Core;
using Game.Skill;
using Game.UI;
using Game.UI.HUDElements;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WorldMap;
using WorldMap.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The arena: entered from the world map through its entry dialog, its waves fought on its
	/// level, the run closed with its score.
	/// </summary>
	public class ArenaTests
	{
		/// <summary>The arena's level as its scene holds it: the arena's game manager with its floor's parameters, and the hero's spawn point.</summary>
		static ArenaGameManager CreateArena()
		{
			new GameObject("ArenaSpawn").tag = "ArenaSpawnpoint";
			GameObject scene = new GameObject("ArenaGameManager");
			scene.SetActive(false);
			ArenaGameManager manager = scene.AddComponent<ArenaGameManager>();
			manager.cameraPrefab = Resources.Load<GameObject>("Prefabs/GameCamera");
			manager.playerPrefab = Resources.Load<GameObject>("Prefabs/Player");
			manager.freezeInCurve = manager.freezeOutCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			manager.freezeInTime = manager.freezeOutTime = 0.5f;
			manager.floorParams = new GameObject("FloorParams").AddComponent<Game.Level.FloorParams>();
			manager.floorParams.dungeonPackNames = new string[0];
			scene.SetActive(true);
			Engine.Run(2);
			return manager;
		}

		/// <summary>The hero's blows fell the monsters of the wave that is up.</summary>
		static void KillTheWave(ArenaGameManager arena)
		{
			GameObject hero = PlayerExtension.GetPlayerObject(arena);
			NPCCombatController[] wave = Object.FindObjectsOfType<NPCCombatController>();
			Assert.NotEmpty(wave);
			foreach (NPCCombatController monster in wave)
			{
				monster.TakeDamage(new Damage(10000f, 0f), hero, true, false);
			}
		}

		/// <summary>
		/// The hero holds the HUD's attack button (the floor's, else the arena's) until the enemies
		/// that are up have fallen; each swing's hit comes as its animation's event would send it.
		/// </summary>
		internal static void FightTheWave(MonoBehaviour level)
		{
			GameObject hero = PlayerExtension.GetPlayerObject(level);
			PlayerCombatController combat = hero.GetComponent<PlayerCombatController>();
			GameObject attack = (ObjectManagerHub.Instance.DialogManager.ActionButtons ?? ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.ARENA_GAME_UI).GetComponent<LQActionButtonsController>()).GetButton(SkillController.AttackButtonIndex).gameObject;
			attack.SendMessage("OnPress", true);
			for (int i = 0; i < 200 && System.Array.Exists(Object.FindObjectsOfType<NPCCombatController>(), m => m.IsAlive()); i++)
			{
				Engine.Frame();
				if (combat.CurrentAttack.IsActive())
				{
					hero.GetComponent<PlayerController>().GetModel().SendMessage("AttackApplyDamage");
					Engine.RunFor(combat.CurrentAttack.AttackDuration);
				}
			}
			attack.SendMessage("OnPress", false);
			Assert.False(System.Array.Exists(Object.FindObjectsOfType<NPCCombatController>(), m => m.IsAlive()));
		}

		/// <summary>The arena tapped on the map and its entry dialog opened by the map panel's enter button.</summary>
		static ArenaEnterUIDataComponent OpenArenaEntry(ObjectManagerHub hub)
		{
			WorldMapScene.Tap(Object.FindObjectOfType<WorldMapArenaArea>().areaColliders.transform);
			Engine.RunFor(3f);
			WorldMapTests.Click(hub.DialogManager.GetDialog(DIALOG_TYPE.WORLD_MAP).GetComponentInChildren<WorldMapDungeonViewModel>().enterButton);
			return hub.DialogManager.GetDialog(DIALOG_TYPE.ARENA_ENTER_UI).GetComponent<ArenaEnterUIDataComponent>();
		}

		/// <summary>The arena chosen on the map (the player at its level) and entered through its dialog, whose standing it gives.</summary>
		static WorldMapArenaInfo EnterArena(ObjectManagerHub hub)
		{
			WorldMapScene.Create();
			hub.PlayerProgression.ClientLevelUp();
			Engine.Run(1);
			Assert.True(Object.FindObjectOfType<WorldMapArenaNode>().teleporterActiveGO.activeSelf);
			ArenaEnterUIDataComponent entry = OpenArenaEntry(hub);
			WorldMapTests.Click(entry.enterButton);
			return entry.arenaInfo;
		}

		/// <summary>The gold and potions the game shows, and those the server keeps.</summary>
		static int[] Loot(ObjectManagerHub hub)
		{
			JArray wallet = MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies");
			return new[] { hub.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.GOLD), hub.InventoryManager.GetInventory().GetItemCount(0),
				wallet[(int)CURRENCY_IDs.GOLD].Value<int>("amount"), FloorTests.OnServer(0) };
		}

		[Fact]
		public void TheArenaIsEnteredFromTheMapItsWavesComeFromTheServerAndTheRunClosesWithItsScore()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			int potions = FloorTests.OnServer(0);
			WorldMapArenaInfo standing = EnterArena(hub);
			Assert.Equal("ui.unranked", standing.currentRank.text);
			Assert.Equal("Arena", Application.loadedLevelName);
			ArenaInstance run = hub.currentActivity.mArena;
			Assert.Equal(0, run.GetCurrentWave());

			int chests = 0;
			Events.EventDelegate<ArenaChestEvent> onChest = e => chests++;
			Events.Instance.AddListener(onChest);
			ArenaGameManager arena = CreateArena();
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.ARENA_GAME_UI));
			// The HUD's chest notice shows only once a chest is won.
			Common.UI.Dialogs.ArenaChestDisplay chest = hub.DialogManager.GetDialog(DIALOG_TYPE.ARENA_GAME_UI).GetComponentInChildren<Common.UI.Dialogs.ArenaChestDisplay>(true);
			Assert.False(chest.gameObject.activeSelf);
			// The countdown, then the first wave's orc; it falls, and the second wave's comes.
			Engine.RunFor(9f);
			Assert.True(arena.GetTime() < run.GetTotalArenaTime());
			Assert.Equal(0, run.GetCurrentWave());
			FightTheWave(arena);
			// The arena allows no pickups: its orc drops none on the floor.
			Assert.True(Object.FindObjectOfType<Game.Gameplay.Pickup>() == null);
			Engine.RunFor(6f);
			Assert.Equal(1, run.GetCurrentWave());
			KillTheWave(arena);
			Engine.RunFor(10f);
			Events.Instance.RemoveListener(onChest);

			Assert.Equal(1, chests);
			// The arena's HUD shows the chest that the second wave won.
			Assert.True(chest.gameObject.activeSelf);
			Assert.StartsWith("Wave 2 won you a chest." + LocaUtil.NEW_LINE, chest.linesLabel.text);
			// Both waves won: the first's gold and the second's potion of the arena table are the
			// player's, in the wallet and the backpack as on the server.
			Assert.Equal(new[] { 20, potions + 1, 20, potions + 1 }, Loot(hub));
			GameObject stats = hub.DialogManager.GetDialog(DIALOG_TYPE.ARENA_STATS_DIALOG);
			UIButton next = stats.GetComponent<ArenaStatsView>().continueButton;
			Assert.True(next.isEnabled);
			Assert.Equal(2, run.GetArenaInfo().highest_score);
			// The run's score: its kills' points.
			Assert.Equal(TextUtil.FormatInteger(2), stats.GetComponent<ArenaStatsView>().scoreLabel.text);
			WorldMapTests.Click(next);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.ARENA_STATS_DIALOG));
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_HUD));
			Assert.Equal(Helpers.StringTable.GetString2(9684), Application.loadedLevelName);

			// Back on the map, its entry dialog shows the player's standing as the server keeps it.
			WorldMapScene.Create();
			Engine.Run(1);
			ArenaEnterUIDataComponent entry = OpenArenaEntry(hub);
			Assert.Equal(TextUtil.FormatInteger(1), entry.arenaInfo.currentRank.text);
			Assert.Equal(TextUtil.FormatInteger(2), entry.arenaInfo.highscore.text);
			Assert.Equal(TextUtil.FormatInteger(2), entry.arenaInfo.wavesCleared.text);

			// Its enter button starts another run, fought as the first; the time runs out in its
			// second wave, which gives nothing.
			WorldMapTests.Click(entry.enterButton);
			Assert.NotSame(run, hub.currentActivity.mArena);
			run = hub.currentActivity.mArena;
			arena = CreateArena();
			Engine.RunFor(9f);
			FightTheWave(arena);
			Engine.RunFor(6f);
			Assert.Equal(1, run.GetCurrentWave());
			arena.SetTime(1);
			Engine.RunFor(12f);
			// This run's results: its one kill's point.
			ArenaStatsView second = hub.DialogManager.GetDialog(DIALOG_TYPE.ARENA_STATS_DIALOG).GetComponent<ArenaStatsView>();
			Assert.Equal(TextUtil.FormatInteger(1), second.scoreLabel.text);
			WorldMapTests.Click(second.continueButton);
			Assert.Equal(new[] { 40, potions + 1, 40, potions + 1 }, Loot(hub));

			// After a restart the game shows what the server keeps.
			Assert.Equal(new[] { 40, potions + 1, 40, potions + 1 }, Loot(WorldMapScene.Login(false)));
		}

		[Fact]
		public void WhenTheArenasTimeRunsOutTheRunEnds()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			EnterArena(hub);
			ArenaInstance run = hub.currentActivity.mArena;
			ArenaGameManager arena = CreateArena();
			arena.SetTime(1);

			Engine.RunFor(12f);

			Assert.True(arena.GetTime() <= 0f);
			Assert.Equal(0, run.GetCurrentWave());
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.ARENA_STATS_DIALOG));
			Assert.False(arena.gameObject.activeSelf);
		}

		[Fact]
		public void AHeroKnockedOutInTheArenaIsToldSoAndTheRunEndsWithItsResults()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			EnterArena(hub);
			ArenaGameManager arena = CreateArena();
			Engine.RunFor(9f);
			NPCCombatController orc = Object.FindObjectOfType<NPCCombatController>();

			PlayerExtension.GetPlayerCombatController(arena).TakeDamage(new Damage(100000f, 0f), orc.gameObject, true, false);
			Engine.Run(2);

			Assert.Contains(Object.FindObjectsOfType<TextOverlayBase>(), o => o.text == "Knocked out!");
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_HUD));
			Engine.RunFor(12f);
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.ARENA_STATS_DIALOG));
		}
	}
}
