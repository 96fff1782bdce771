using Common.Dungeon;
using Common.Hero;
using Common.ObjectManager;
using Common.UI;
using Game.Audio;
using Game.Core;
using Game.Level;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// A dungeon floor as its scene holds it: the game manager with its camera and player prefabs
	/// and the floor's parameters, and the hero's spawn point; the hub runs with an active hero in
	/// a started dungeon.
	/// </summary>
	public static class FloorScene
	{
		public static readonly Vector3 SpawnPosition = new Vector3(4f, 0f, 2f);

		/// <summary>
		/// The floor; buildLevel adds the level's own objects (enemies, exits...) before the game
		/// manager wakes.
		/// </summary>
		public static GameManager Create(System.Action buildLevel = null)
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			ObjectManagerHub hub = new GameObject("ObjectManagerHub").AddComponent<ObjectManagerHub>();
			hub.HeroManager.AddHero(Server.DServer.HeroFactory.CreateHero(1));
			hub.HeroManager.SelectHero(1);
			DungeonInstance.Create(1, 0).StartDungeon();
			// The world map enters the dungeon behind the loading screen.
			LoadingScreen.Show("Dungeon", null, LoadingScreen.Mode.Full);

			new GameObject("PlayerSpawn").transform.position = SpawnPosition;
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
			scene.SetActive(true);
			Engine.Run(2);
			return manager;
		}
	}
}
