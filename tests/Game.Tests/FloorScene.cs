using Common.UI;
using Game.Audio;
using Game.Core;
using Game.Level;
using Game.NPC;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// A dungeon floor as its scene holds it: the game manager with its camera and player prefabs
	/// and the floor's parameters, and the hero's spawn point; the hub runs with an active hero in
	/// a dungeon entered from the world map.
	/// </summary>
	public static class FloorScene
	{
		public static readonly Vector3 SpawnPosition = new Vector3(4f, 0f, 2f);

		/// <summary>
		/// The floor; buildLevel adds the level's own objects (enemies, exits...) before the game
		/// manager wakes. A new player unless newPlayer is false: then the program starts again
		/// with the player's stored state.
		/// </summary>
		public static GameManager Create(System.Action buildLevel = null, bool newPlayer = true)
		{
			// The program's start: the device login brings the player's heroes.
			WorldMapScene.Login(newPlayer);
			// The world map: a tap on the area, and the panel's enter button starts its open dungeon,
			// whose level is there in the next frame.
			WorldMapScene.Create();
			WorldMapTests.OpenArea().enterButton.SendMessage("OnClick");
			return EnterFloor(buildLevel, null);
		}

		/// <summary>
		/// An encounter of the level ahead of the spawn point, started as the hero walks into its
		/// trigger: one wave spawning the NPCs named.
		/// </summary>
		public static EnemyEncounter Encounter(params string[] npcs)
		{
			EnemyEncounter encounter = FloorFightTests.LevelObject<EnemyEncounter>("Encounter", SpawnPosition + new Vector3(0f, 0f, 12f));
			BoxCollider trigger = encounter.gameObject.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3(4f, 3f, 4f);
			FloorFightTests.Wave(encounter, "Wave", npcs);
			return encounter;
		}

		/// <summary>
		/// A floor of the dungeon in play, created as its scene would be; with no level, its
		/// objects come beside those in play (no level is loaded).
		/// </summary>
		public static GameManager EnterFloor(System.Action buildLevel = null, string level = "Dungeon")
		{
			// The world map enters the dungeon behind the loading screen.
			LoadingScreen.Show(level, null, LoadingScreen.Mode.Full);

			new GameObject("PlayerSpawn").transform.position = SpawnPosition;
			// Where a revived hero comes back.
			GameObject portal = new GameObject("Portal");
			portal.tag = Helpers.StringTable.GetString2(62199);
			portal.transform.position = SpawnPosition;
			if (buildLevel != null)
			{
				buildLevel();
			}
			FloorParams floorParams = new GameObject("FloorParams").AddComponent<FloorParams>();
			floorParams.fogEnabled = true;
			floorParams.fogColor = Color.grey;
			floorParams.dungeonPackNames = new[] { "Crypt" };
			floorParams.backgroundMusic = SoundEffectType.MusicCrypt;
			floorParams.ambientLoop = SoundEffectType.AmbientCrypt;

			GameObject scene = new GameObject("GameManager");
			scene.SetActive(false);
			GameManager manager = scene.AddComponent<GameManager>();
			manager.cameraPrefab = Resources.Load<GameObject>("Prefabs/GameCamera");
			manager.playerPrefab = Resources.Load<GameObject>("Prefabs/Player");
			manager.floorParams = floorParams;
			manager.freezeInCurve = manager.freezeOutCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			manager.freezeInTime = manager.freezeOutTime = 0.5f;
			scene.SetActive(true);
			Engine.Run(2);
			return manager;
		}
	}
}
