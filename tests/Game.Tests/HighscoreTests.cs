using Common.Dungeon;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Game.Core;
using Game.Level;
using Game.NPC;
using Common.Util;
using UnityEngine;
using WorldMap.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A dungeon's best result: its stars kept (StarRatings) and on the server, shown on the world
	/// map's panel and in the highscore dialog.
	/// </summary>
	public class HighscoreTests
	{
		/// <summary>
		/// The crypt entered from the map: on its floor the hero walks into the one encounter and
		/// fells its three orcs quickly (score 6), which ends the wing; then it leaves by the start
		/// room's exit for the map.
		/// </summary>
		internal static void PlayCrypt()
		{
			WorldMapTests.Click(WorldMapTests.OpenArea().enterButton);
			EnemyEncounter encounter = null;
			StartRoomExit exit = null;
			GameManager floor = FloorScene.EnterFloor(() =>
			{
				encounter = FloorScene.Encounter("Orc", "Orc", "Orc");
				exit = FloorFightTests.LevelObject<StartRoomExit>("StartRoomExit", FloorScene.SpawnPosition + new Vector3(0f, 0f, -10f));
				exit.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			}, null);
			GameObject hero = PlayerExtension.GetPlayerObject(floor);
			hero.transform.position = encounter.transform.position;
			Engine.Run(2);
			foreach (NPCCombatController orc in encounter.GetComponentInChildren<EnemyWave>().NpcControllers)
			{
				orc.TakeDamage(new Damage(10000f, 0f), hero, true, false);
			}
			Engine.Run(2);
			Assert.True(encounter.finished);
			hero.transform.position = exit.transform.position;
			Engine.Frame();
		}

		static string[] Labels(GameObject row)
		{
			return System.Array.ConvertAll(row.GetComponentsInChildren<UILabel>(), l => l.text);
		}

		[Fact]
		public void TheBestResultIsKeptAcrossARestartAndShownOnTheMapsPanel()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			WorldMapScene.Create();
			PlayCrypt();
			Assert.Equal(3, hub.StarRatings.GetStarRatings(1, 0, 0));
			// Another player of this server, bob, has played the crypt too, for less.
			MetaGameTests.AsPlayer("bob-id", hub, () =>
			{
				MetaGameTests.Ask("hero/all", null);
				MetaGameTests.Ask("setplayername/add", "{ userName: 'bob' }");
				MetaGameTests.Ask("dungeon/highscore", "{ map_id: 0, dungeon_id: 1, wing: 0, score: 4, stars: 2 }");
			});

			hub = WorldMapScene.Login(false);
			Assert.True(hub.StarRatings.IsInitialized());
			Assert.Equal(3, hub.StarRatings.GetStarRatings(1, 0, 0));
			WorldMapScene.Create();
			// The cave's unlock plays first; then the crypt is tapped.
			Engine.RunFor(5f);
			WorldMapScene.Tap(WorldMapTests.Node(1));
			Engine.RunFor(2f);
			DifficultyInfoRef panel = hub.DialogManager.GetDialog(DIALOG_TYPE.WORLD_MAP).GetComponentInChildren<DifficultyInfoRef>();
			Assert.Equal(TextUtil.FormatInteger(6), panel.scoreLabel.text);
			Assert.True(panel.starRating.stars[2].activeSelf);
			Assert.True(panel.wingsRoot.GetComponentInChildren<Common.UI.Elements.StarRatingDisplay>().stars[2].activeSelf);
			GameObject first = panel.global.transform.GetChild(2).gameObject;
			Assert.Equal(new[] { TextUtil.FormatInteger(1), hub.Player.GetId(), TextUtil.FormatInteger(6) }, Labels(first));
			Assert.Equal(ColorUtil.NGUI_YELLOW, first.GetComponentsInChildren<UILabel>()[1].color);
			Assert.Equal(new[] { TextUtil.FormatInteger(2), "bob", TextUtil.FormatInteger(4) }, Labels(panel.global.transform.GetChild(3).gameObject));
			// Bob is no friend of the player: the friends' list has the player alone.
			Assert.Equal(hub.Player.GetId(), Labels(panel.friends.transform.GetChild(2).gameObject)[1]);
			Assert.DoesNotContain("bob", Labels(panel.friends.transform.GetChild(3).gameObject));
			// The global list's expand button shows its rows in the panel's expanded list.
			WorldMapTests.Click(panel.global.header.GetComponentInChildren<UIButton>());
			Assert.True(panel.expanded.gameObject.activeSelf);
			Assert.False(panel.global.gameObject.activeSelf);
			Assert.Equal(new[] { TextUtil.FormatInteger(2), "bob", TextUtil.FormatInteger(4) }, Labels(panel.expanded.transform.GetChild(3).gameObject));
			WorldMapTests.Click(panel.collapseButton);
			Assert.True(panel.global.gameObject.activeSelf);
		}

		[Fact]
		public void TheHighscoreDialogListsTheResultsOfEachDifficulty()
		{
			ObjectManagerHub hub = WorldMapScene.Login();
			WorldMapScene.Create();
			PlayCrypt();
			HighscoreData data = new HighscoreData();
			data.loader = new HighscoreLoader();
			GameObject dialog = hub.DialogManager.ShowDialog<HighscoreDataComponent, HighscoreData>(DIALOG_TYPE.HIGHSCORE_DIALOG, data, null);
			Engine.Run(2);
			HighscoreViewModel highscores = dialog.GetComponent<HighscoreViewModel>();

			Assert.False(highscores.hourGlass.gameObject.activeSelf);
			Assert.Equal("Normal", highscores.header.text);
			Assert.Equal(TextUtil.FormatInteger(6), highscores.highscoreDisplays[0].score.text);
			Assert.Equal(hub.Player.GetId(), highscores.highscores.GetComponentInChildren<Common.UI.Elements.HighscoreEntryDisplay>().playerName.text);
			// The top hero: the first ranked player's best hero, from the heroes the server keeps.
			Assert.Equal(hub.HeroManager.GetActiveHero().getHeroData().name, highscores.heroDisplays[0].heroName.text);

			WorldMapTests.Click(highscores.difficultyUp);
			Assert.Equal("Hard", highscores.header.text);
			Assert.Equal(string.Empty, highscores.highscoreDisplays[0].score.text);

			WorldMapTests.Click(highscores.backButton);
			Assert.False(hub.DialogManager.IsDialogOpen(DIALOG_TYPE.HIGHSCORE_DIALOG));
		}
	}
}
