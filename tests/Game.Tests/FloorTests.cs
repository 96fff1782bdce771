using Common.ObjectManager;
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
	}
}
