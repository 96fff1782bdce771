using System.Collections.Generic;
using System.Linq;
using Common.ObjectManager;
using Game.AI;
using Game.Audio;
using Game.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FloorTests
	{
		[Fact]
		public void TheFloorSpawnsTheHeroAtItsSpawnPointWithTheCameraAndHidesThePreloader()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			Assert.Equal(FloorScene.SpawnPosition, hero.transform.position);
			Assert.Null(GameObject.Find("PlayerSpawn"));
			Assert.True(hero.GetComponent<PlayerController>().Spawned);
			Assert.True(PlayerExtension.GetPlayerCombatController(manager).IsAlive());
			Assert.True(RenderSettings.fog);
			CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			Assert.Equal(Color.grey, camera.camera.backgroundColor);
			Engine.RunFor(1f);
			Assert.True(Vector3.Distance(camera.transform.position, hero.transform.position + camera.vOffset * camera.fZoomFactor) < 0.5f);
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER));
		}
	
		static List<SoundEffectType> PlayingMusic()
		{
			List<SoundEffectType> playing = new List<SoundEffectType>();
			foreach (AudioSource source in ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Music).sources)
			{
				AudioSourceControl control = source.GetComponent<AudioSourceControl>();
				if (source.isPlaying && !control.IsFadingOut())
				{
					playing.Add(control.bgMusicType);
				}
			}
			return playing;
		}

		/// <summary>A boss whose only part here is its AI's death (it stays disabled).</summary>
		class TestBoss : BaseAI
		{
			protected override void OnAwake()
			{
			}

			public override void SetAttackState()
			{
			}

			protected override void OnUpdate()
			{
			}
		}

		[Fact]
		public void TheFloorPlaysTheStartRoomMusicAndItsAmbientLoopAndABossBringsItsMusicUntilItDies()
		{
			FloorScene.Create();
			Engine.RunFor(2f);
			Assert.Equal(new[] { SoundEffectType.MusicStartroom }, PlayingMusic().Distinct());
			AudioSource ambient = ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Ambient).sources.Single();
			Assert.True(ambient.isPlaying && ambient.loop);

			GameObject bossObject = new GameObject("Boss");
			TestBoss boss = bossObject.AddComponent<TestBoss>();
			boss.enabled = false;
			BossMusicTrigger trigger = bossObject.AddComponent<BossMusicTrigger>();
			trigger.bossMusicPrefab = Resources.Load<GameObject>("Prefabs/BossMusic");
			trigger.Engage();
			trigger.Engage();
			Engine.RunFor(2f);
			Assert.Equal(new[] { SoundEffectType.MusicBoss }, PlayingMusic());

			boss.Die();
			Engine.RunFor(2f);
			Assert.Empty(PlayingMusic());
		}
	}
}
