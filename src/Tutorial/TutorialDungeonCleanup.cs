/*
 * Runs the tutorial dungeon's wrap-up once, when the player reaches this trigger, guarded by a
 * tutorial flag. It restores saved drops and starting loot, then reports the death of one support
 * hero and waits for the response. The callback applies the returned hero data and resumes play.
 * It then records the skull gain, the tutorial funnel events and the dungeon completion, and loads
 * the village scene.
 */
using Game.Audio;
using Game.Core;
using Game.Gameplay;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.Stats;
using Common.Tracking;
using Common.UI;
using Common.Util;
using Common.Quest;
using Newtonsoft.Json.Linq;
using Server;
using UIManagement;
using UnityEngine;

namespace Tutorial
{
	public class TutorialDungeonCleanup : PlayerTrigger
	{
		public ModelSwitchControl modelSwitchControl;
		public TutorialLootControl lootControl;
		public TutorialDropBehaviour[] itemDropBehaviours;

		void Awake ()
		{
			// Make the cleanup control accessible to skipFloor functions
			SkipFloorFunctions.curTutCleanup = this;
		}

		/// <summary>
		/// The base trigger logic runs before the cleanup.
		/// </summary>
		public override void ExecuteTrigger ()
		{
			base.ExecuteTrigger ();
			Cleanup ();
		}

		public void Cleanup ()
		{
			ObjectManagerHub om = ObjectManagerHub.Instance;
			TutorialManager tm = om.TutorialManager;
			// The flag is set only at the end of this block, so later triggers and repeated calls
			// do nothing once one pass has finished.
			if (!tm.GetFlag (Flag.TutorialCleanupTriggered)) {
				//do load screen
				LoadingScreen.SetVisible (false);

				foreach (TutorialDropBehaviour itemDropBehaviour in itemDropBehaviours) {
					//add saved weapons and gear prebacks
					itemDropBehaviour.ReAddSavedItem ();
				}		

				//reset weapon loot skulls counter
				lootControl.ResetToStartingLoot ();

				ObjectManagerHub ommm = ObjectManagerHub.Instance;
				HeroManager hm = ommm.HeroManager;
				// The alive list is refreshed before an active hero is ensured, because KillHero
				// walks that list and skips the active hero.
				hm.UpdateAliveHeroes ();
				hm.EnsureActiveHero ();

				SoundTriggers.delayOnReducedTimeScale = false;
				//kill the tutorial support hero
				KillHero (hm);

				ObjectManagerHub omm = ObjectManagerHub.Instance;
				TutorialManager tmm = omm.TutorialManager;
				tmm.SetFlag (Flag.TutorialCleanupTriggered, true);
			}
		}

		/// <summary>
		/// Picks the last alive hero in list order that is neither the active hero nor a mage, then
		/// reports that hero's death.
		/// </summary>
		private void KillHero (HeroManager hm)
		{
			Hero deathHero = null;
			foreach (Hero hero in hm.GetAliveHeroes ()) {
				if (hm.GetActiveHero () != hero && hero.GetClass () != Common.Hero.Class.mage) {
					deathHero = hero;
				}
			}
			Logger.Log ("KILLING THE FOLLOWING HERO: " + deathHero.GetName (), LoggerCategory.NO_CATEGORY);
			// The rest of the wrap-up runs in HeroKilled only once this report returns its
			// response.
			hm.ReportHeroDeathWithCallback (deathHero, HeroKilled);

			// projection tracking
			TutorialManager tutorialManager = ObjectManagerHub.Instance.TutorialManager;
			// The dungeon value is set here, when the death is reported, without waiting for the
			// response.
			tutorialManager.pTutorialValues.SetValue (TutorialValue.TutorialDungeon, 1, true, true);
		}

		private void HeroKilled (JObject response)
		{
			ObjectManagerHub om = ObjectManagerHub.Instance;
			HeroManager hm = om.HeroManager;
			HeroDrafting drafting = hm.GetDrafting ();

			// Hero state is rebuilt from the response before play resumes.
			bool success = drafting.ApplyHeroFromJson (response);
			string message = "  TutorialDungeonCleanup.HeroKilled  ";
			Logger.Log (message, LoggerCategory.NO_CATEGORY);

			ObjectManagerHub om2 = ObjectManagerHub.Instance;
			TutorialManager tutorialManager = om2.TutorialManager;
			tutorialManager.ClearActiveKeys ();


			//resume game, setting resume alert and bool
			Game.Core.GameManagerBase gm = Game.Core.GameManagerBase.GetInstance ();
			gm.Resume (false, true);

			ObjectManagerHub om3 = ObjectManagerHub.Instance;
			InventoryManager iam = om3.InventoryManager;
			Currencies cur = iam.GetCurrencies ();
			int finishSkullCount = cur.GetAmount (CURRENCY_IDs.SKULLS);
			// Skulls gained over the starting count. For example, starting at 3 and finishing at
			// 10 gives 7, which is passed to UpdateStat. No gain or a loss leaves that stat
			// untouched.
			int difference = finishSkullCount - lootControl.startSkullsCount;
			ObjectManagerHub om4 = ObjectManagerHub.Instance;
			StatManager sm = om4.StatManager;
			sm.UpdateStats ();
			if (difference > 0) {
				ObjectManagerHub om5 = ObjectManagerHub.Instance;
				StatManager sm2 = om5.StatManager;
				string statKey = Statistics.HIGHEST_SKULLCOUNT;
				sm2.UpdateStat (statKey, difference);
			}

			// Every step of the tutorial dungeon funnel is tracked here in this order, whether or
			// not it was tracked during play.
			FunnelEvent[] tutEvents = new[] {
				FunnelEvent.hero_moved,
				FunnelEvent.barrels_passed,
				FunnelEvent.td_encounter_1_start,
				FunnelEvent.td_encounter_1_completed,
				FunnelEvent.dodge_roll_tutorial_completed,
				FunnelEvent.td_encounter_2_start,
				FunnelEvent.tutorial_boss_spawn,
				FunnelEvent.td_encounter_2_completed,
				FunnelEvent.book_pick_up,
				FunnelEvent.book_message_pop_up,
				FunnelEvent.book_message_close
			};
			foreach (FunnelEvent evt in tutEvents) {
				ObjectManagerHub omEvt = ObjectManagerHub.Instance;
				TutorialManager tm = omEvt.TutorialManager;
				tm.TrackFunnelEvent (Funnel.Tutorial_Dungeon, evt);
			}
			message = "  TutorialDungeonCleanup.HeroKilled::tutorial dungeon complete tracked  ";
			Logger.Log (message, LoggerCategory.NO_CATEGORY);

			string flagKey = "TutorialDungeon";
			// Removes the stored tutorial dungeon key from player prefs.
			PlayerPrefsUtil.DeleteKey (flagKey);

			ObjectManagerHub ommmm = ObjectManagerHub.Instance;
			UIManager uim = ommmm.DialogManager;
			uim.CloseDialog (DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN, string.Empty);
			// The intro's run ends as the village loads.
			ommmm.currentActivity.mDungeon.EndGameSession (true);
			string loadingMessage = "kidLoad20";
			LoadingScreen.Show (ObjectManagerHub.VillageScene, loadingMessage, LoadingScreen.Mode.LoadingTextOnly);

			ObjectManagerHub om6 = ObjectManagerHub.Instance;
			QuestList questList = om6.QuestList;
			questList.SetCompletedHidden (false);

			//Start a new funnel to load to the first castle
			ObjectManagerHub om7 = ObjectManagerHub.Instance;
			TutorialManager tmnew = om7.TutorialManager;
			// Opens the next funnel right as the village load begins.
			tmnew.TrackFunnelEvent (Common.Tracking.Funnel.First_Castle, FunnelEvent.loading_castle_1_started);
			// Restores normal game speed for the coming scene.
			Time.timeScale = 1.0f;
		}
	}

}
