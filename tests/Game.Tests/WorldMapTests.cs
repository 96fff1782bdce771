using Common.Dungeon;
using Common.ObjectManager;
using UnityEngine;
using WorldMap;
using WorldMap.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The world map's jobs from its scene: the camera over the areas and their dungeons, the
	/// dungeon panel with its difficulty pages, the unlock of the next dungeon along the path.
	/// </summary>
	public class WorldMapTests
	{
		static WorldMapUI UI()
		{
			return ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.WORLD_MAP).GetComponent<WorldMapUI>();
		}

		internal static WorldMapDungeonNode Node(int dungeonId)
		{
			return System.Array.Find(Object.FindObjectsOfType<WorldMapDungeonNode>(), n => n.dungeonId == dungeonId);
		}

		/// <summary>A tap on the area: the camera flies to its dungeon and the panel shows it.</summary>
		internal static WorldMapDungeonViewModel OpenArea()
		{
			WorldMapScene.Tap(Object.FindObjectOfType<WorldMapArea>().colliders.transform);
			Engine.RunFor(3f);
			return UI().sidePanel.GetComponentInChildren<WorldMapDungeonViewModel>();
		}

		internal static void Click(Component button)
		{
			button.gameObject.SendMessage("OnClick");
			Engine.Run(2);
		}

		[Fact]
		public void TappingAnAreaFliesTheCameraToItsOpenDungeonShowsItInThePanelAndPansWithinTheArea()
		{
			WorldMapScene.Login();
			WorldMapCamera map = WorldMapScene.Create();
			WorldMapArea area = Object.FindObjectOfType<WorldMapArea>();
			Assert.Equal(WorldMapState.Overworld, map.GetState());
			Assert.Equal(map.overworldTarget.position, map.transform.position);
			Assert.Equal("1/2", area.GetIcon().dungeonsLabel.text);
			Assert.True(Node(1).teleporterActiveGO.activeSelf);
			Assert.False(Node(2).teleporterActiveGO.activeSelf);
			Assert.False(UI().sidePanel.IsOpen);

			WorldMapDungeonViewModel panel = OpenArea();
			Assert.Equal(WorldMapState.Area, map.GetState());
			Assert.Equal(Node(1).cameraTarget.position.y, map.transform.position.y, 3);
			Assert.True(UI().sidePanel.IsOpen);
			Assert.Equal("crypt", panel.headerLabel.text);
			Assert.True(Node(1).selectedGO.activeSelf);

			// A drag far to the left moves the map with the finger, up to the area's bounds.
			GameObject ground = GameObject.Find("Ground");
			UICamera.lastTouchPosition = Vector2.zero;
			UICamera.onPress(ground, true);
			UICamera.lastTouchPosition = new Vector2(-100000f, 0f);
			Engine.Run(1);
			UICamera.onPress(ground, false);
			Assert.Equal(area.cameraBounds.transform.position.x + 10f, map.transform.position.x, 3);

			Click(UI().villageBtn);
			Engine.RunFor(3f);
			Assert.Equal(WorldMapState.Overworld, map.GetState());
			Assert.False(UI().sidePanel.IsOpen);
		}

		[Fact]
		public void TheDifficultyPanelShowsAnOpenDifficultyWithItsStarsAndALockedOneWithTheScoreItNeeds()
		{
			WorldMapScene.Login();
			WorldMapScene.Create();
			DifficultyInfoRef difficulty = OpenArea().difficultyInfoRef;
			GameObject locked = difficulty.gameObjectBindings[0].go;
			GameObject unlocked = difficulty.gameObjectBindings[1].go;
			Assert.True(unlocked.activeSelf);
			Assert.False(locked.activeSelf);
			Assert.Equal("difficulty_0", difficulty.difficultyIcons[0].spriteName);

			Click(difficulty.expandStarRatingButton);
			Assert.False(difficulty.body.activeSelf);
			Assert.True(difficulty.wingsRoot.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(difficulty.wingsRoot.transform.GetChild(1).gameObject.activeSelf);
			Click(difficulty.expandStarRatingButton);
			Assert.True(difficulty.body.activeSelf);

			difficulty.global.Expand();
			Assert.True(difficulty.expanded.gameObject.activeSelf);
			Assert.False(difficulty.global.gameObject.activeSelf);
			Click(difficulty.collapseButton);
			Assert.True(difficulty.global.gameObject.activeSelf);

			// The next page is the tough difficulty, whose map has the crypt still locked.
			difficulty.GetComponentInParent<WorldMapDungeonViewModel>().pageNav.NextPage();
			Engine.Run(2);
			Assert.True(locked.activeSelf);
			Assert.False(unlocked.activeSelf);
			Assert.Equal(1, difficulty.GetDifficulty());
			Assert.Equal(3, difficulty.legacyPoints.maxValue);

			// The crypt tapped again: its panel opens on the difficulty chosen last.
			WorldMapScene.Tap(Node(1));
			Engine.RunFor(2f);
			Assert.Equal(1, UI().sidePanel.GetComponentInChildren<WorldMapDungeonViewModel>().difficultyInfoRef.GetDifficulty());
		}

		[Fact]
		public void ACompletedDungeonUnlocksTheNextWhichTheMapPlaysAlongThePathOnReturnAndWhichIsThenEntered()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			WorldMapScene.Create();
			HighscoreTests.PlayCrypt();
			// Its score (6) opens the crypt's tough difficulty (unlock score 3).
			Assert.True(hub.DungeonManager.IsUnlockedDifficulty(1, ((DungeonBlueprint)hub.Static.DungeonFactory.GetBlueprint(1)).difficultyLevels[1]));

			// Back on the map, the loading screen closes once the map is loaded; the unlock plays
			// with the map's input locked.
			Assert.True(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER));
			WorldMapCamera map = WorldMapScene.Create();
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER));
			Assert.True(UI().inputBlocker.activeSelf);
			Assert.False(Node(2).teleporterActiveGO.activeSelf);
			Engine.RunFor(5f);

			Assert.True(Node(2).teleporterActiveGO.activeSelf);
			Assert.True(Node(2).selectedGO.activeSelf);
			Assert.All(map.dungeonPathProgress.spline.dotsOnCurve, d => Assert.True(d.GetComponent<WorldMapQuad>().IsActive));
			Assert.False(UI().inputBlocker.activeSelf);
			Assert.Equal("2/2", Object.FindObjectOfType<WorldMapArea>().GetIcon().dungeonsLabel.text);

			// The cave tapped: never played, it shows no stars; its enter button enters it.
			WorldMapScene.Tap(Node(2));
			Engine.RunFor(2f);
			WorldMapDungeonViewModel panel = UI().sidePanel.GetComponentInChildren<WorldMapDungeonViewModel>();
			Assert.All(panel.difficultyInfoRef.starRating.stars, s => Assert.False(s.activeSelf));
			Click(panel.enterButton);
			Assert.Equal(2, hub.currentActivity.mDungeon.GetId());
		}
	}
}
