/*
 * Drives the village part of the intro tutorial from the saved IntroTutorial progress value.
 * TriggerAppropriateTutorialActions runs on Awake and after a hero draft completes. It clears the
 * tutorial keys and walks an ordered chain of progress thresholds and game-state checks, where
 * only the first matching step applies. That step adds its keys, blocks or frees quest
 * notifications, fades the info overlay and picks the side menu state. Progress 200 or more ends
 * the tutorial and restores the normal menu. A login event can also bring up the username dialog
 * while progress is below 15.
 */
using Common.EventManagement;
using Common.Hero;
using Common.ObjectManager;
using Common.Tracking;
using Common.UI.Dialogs;
using Common.Util;
using Helpers;
using UnityEngine;
using Village;

namespace Tutorial {
	public class TutorialVillageControl : MonoBehaviour {
		public VillageController villageController;
		public VillageCamera villageCamera;
		public InfoModeTween infoModeTween;
		public InfoModeNodes infoModeNodes;

		/// <summary>
		/// Groups the village info spawners that single tutorial steps fade the info overlay
		/// toward. It is serializable, so the nodes are set in the inspector.
		/// </summary>
		[System.Serializable]
		public class InfoModeNodes {
			public Common.UI.Dialogs.VillageInfoSpawner library;
			public Common.UI.Dialogs.VillageInfoSpawner gate;
			public Common.UI.Dialogs.VillageInfoSpawner weaponSmith;
			public Common.UI.Dialogs.VillageInfoSpawner familyTree;
		}

		/// <summary>
		/// The PlayerPrefs key of the hero selected last; HeroManager.SelectHero saves it.
		/// </summary>
		public static readonly string PLAYERPREFS_CURRENT_HERO = Helpers.StringTable.GetString2(14217);

		private TutorialManager tutorialManager;

		private bool showPopup = false;

		/// <summary>
		/// Menu state used by the later steps. Nothing in this class reassigns it, so it stays
		/// Normal.
		/// </summary>
		private Common.UI.Dialogs.SideMenuController.State nextTutorialState = Common.UI.Dialogs.SideMenuController.State.Normal;

		/// <summary>
		/// Listeners registered here are removed in OnDestroy. The step chain is evaluated at once,
		/// so the village opens in the state that matches the saved progress.
		/// </summary>
		void Awake() {
			tutorialManager = ObjectManagerHub.Instance.TutorialManager;
			Events.Instance.AddListener<LoginEvent>(OnLoginComplete);
			TriggerAppropriateTutorialActions();
			ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
		}

		/// <summary>
		/// Shown for progress below 15, either from the username step or after a real login.
		/// </summary>
		private void SpawnUsernameDialog() {
			GameObject go = this.ShowDialog(DIALOG_TYPE.SET_USERNAME_DIALOG, gameObject);
			go.GetComponent<SetUsernameUI>().villageCamera = villageCamera;
		}

		/// <summary>
		/// Passing true suspends notifications while the early steps run. Steps from the first
		/// dungeon on pass false.
		/// </summary>
		private void BlockQuestDeliveries(bool quests) {
			ObjectManagerHub.Instance.notificationManager.BlockNotifications(quests);
		}

		/// <summary>
		/// Progress 20 marks that the first hero draft is done.
		/// </summary>
		public static bool HasTutorialDraftProgress() {
			return ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial) >= 20;
		}

		/// <summary>
		/// Told by the hero selection when no drafted hero is left to recruit. Below progress 20
		/// this ends the first-recruit step and runs the next step in the loaded village.
		/// </summary>
		public static void OnHeroDraftComplete() {
			// Progress is only raised when it is below 20, so repeated calls do nothing. If a
			// village control exists in the scene, it then re-runs the step chain; for example,
			// progress 15 becomes 20 and the next matching step is looked up from there.
			TutorialValues values = ObjectManagerHub.Instance.TutorialManager.pTutorialValues;
			if ( values.GetValue(TutorialValue.IntroTutorial) < 20 ) {
				values.SetValue(TutorialValue.IntroTutorial, 20, true, false);
				TutorialVillageControl control = FindObjectOfType<TutorialVillageControl>();
				if ( control != null ) {
					control.TriggerAppropriateTutorialActions();
				}
			}
		}

		private void TrackStep(Common.Tracking.Funnel funnel, FunnelEvent evt) {
			ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(funnel, evt);
		}

		/// <summary>
		/// Each call rebuilds the active key set from scratch, so it can be re-run at any time. For
		/// example, progress 85 with the first dungeon unlocked skips every earlier branch and
		/// lands on the claim-items step. With that dungeon still locked, it lands on the
		/// first-dungeon step instead.
		/// </summary>
		public void TriggerAppropriateTutorialActions() {

			SideMenuController.State nextStep = SideMenuController.State.Normal;

			int tutorialStep = tutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial);
			int heroCount = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes().Count;

			// Below 200 the tutorial runs and the side menu is hidden (None), unless a step
			// chooses another state.
			if ( tutorialStep < 200 ) {

				nextStep = SideMenuController.State.None;

				if ( !tutorialManager.cIsActive ) {
					tutorialManager.SetActive(true);
				}

				tutorialManager.ClearActiveKeys();

				// These two guards are independent of the chain below and stack with whichever
				// step matches.
				if ( tutorialStep < 140 ) {
					tutorialManager.AddActiveKey( ActionKey.ChestTutorialHideButton );
				}

				if ( tutorialStep < 160 ) {
					// Before 160 the hero switch is hidden and a male hero is forced as the
					// current hero.
					SetWarriorAsCurrentHero();
					tutorialManager.AddActiveKey( ActionKey.TutorialHideHeroSwitch );
				}

				if ( tutorialStep < 10 ) {	// Welcome

					TrackStep( Funnel.First_Castle, FunnelEvent.loading_castle_1_completed );

					BlockQuestDeliveries(true);

					tutorialManager.AddActiveKey( ActionKey.VillageIntroLock );
					tutorialManager.AddActiveKey( ActionKey.VillageIntroActivate );
					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

				} else if ( tutorialStep < 15 ) {		// Username


					BlockQuestDeliveries(true);

					tutorialManager.AddActiveKey( ActionKey.VillageIntroLock );
					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					var pa = WELVIVIK.NPAccount.Instance;

					// Guest logins get the TOY_LOGIN dialog; other logins get the username dialog
					// directly. OnLoginComplete also shows the username dialog on a real login
					// while progress is below 15.
					if ( pa.GetLoginType() == WELVIVIK.NPLoginType.NPLoginTypeGuest ) {
						var data = new ToyLoginData();

						GameObject go = ObjectManagerHub.Instance.DialogManager.ShowDialog<ToyLoginDataRef, ToyLoginData>( DIALOG_TYPE.TOY_LOGIN, data, gameObject, string.Empty, false );
						
					}
					else {

						SpawnUsernameDialog();

						
					}

				} else if ( tutorialStep < 20 && heroCount < 3 ) {		// Recruit first hero

					// This step is reached with progress 15 to 19 and fewer than three living
					// heroes. With three or more heroes the chain moves on, even though progress
					// is still below 20.
					BlockQuestDeliveries(true);

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );
					tutorialManager.AddActiveKey( ActionKey.VillageHeroRecruitIntro );

				} else if ( tutorialStep < 55 && TutorialUtil.HasStarterItemInInventory() ) {	// Library

					// Progress below 55 only counts here while a starter item is in the inventory.
					// Otherwise the skills check below is tried.
					BlockQuestDeliveries(true);

					nextStep = SideMenuController.State.SettingsChat;

					infoModeTween.FadeOut( infoModeNodes.library );

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					tutorialManager.AddActiveKey( ActionKey.LibraryDialogs );

					tutorialManager.AddActiveKey( ActionKey.LibraryKlick );

				} else if ( tutorialStep < 60 && !TutorialUtil.IsPrimarySkillUnlocked() ) {		// Skills

					ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent( Funnel.First_Castle, FunnelEvent.library_closed);

					BlockQuestDeliveries(true);

					nextStep = SideMenuController.State.SettingsChat;

					infoModeTween.FadeOut( VillageNodes.CastleInfoNode );

					tutorialManager.AddActiveKey( ActionKey.SkillEquipDialogs );

					tutorialManager.AddActiveKey( ActionKey.SkillEquipKlick );

				} else if ( tutorialStep < 90 && !TutorialUtil.IsFirstDungeonUnlocked() ) {		// First dungeon

					TrackStep( Funnel.First_Castle, FunnelEvent.hero_overview_1_closed);

					BlockQuestDeliveries(false);

					nextStep = SideMenuController.State.SettingsChat;

					infoModeTween.FadeOut( infoModeNodes.gate );

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1Dialogs );

					// Entering the dungeon and leaving the village become possible only after one
					// second, through DelayedDungeonExit, which also frees notifications again.
					Invoker.Invoke( DelayedDungeonExit, 1f );

				} else if ( tutorialStep < 90 && TutorialUtil.IsFirstDungeonUnlocked() ) { // Claim items

					// Both branches below 90 split on the same unlock check, so any progress below
					// 90 that gets past the skills step ends in one of them.
					TrackStep( Funnel.Second_Castle, FunnelEvent.loading_castle_2_completed);

					BlockQuestDeliveries(false);

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( VillageNodes.CastleInfoNode );

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					tutorialManager.AddActiveKey( ActionKey.ClaimAchievementsDialogs );

					tutorialManager.AddActiveKey( ActionKey.ClaimAchievementsKlick );

				} else if ( tutorialStep < 100 && TutorialUtil.HasDungeonFirstTimeReward() ) { // New achievement button

					BlockQuestDeliveries(false);

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( VillageNodes.CastleInfoNode );

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					tutorialManager.AddActiveKey( ActionKey.AchievementsDialogs );

					tutorialManager.AddActiveKey( ActionKey.AchievementsKlickIcon );

					MessageUtil.SetSorting( MessageUtil.Sorting.Tutorial );

					

				} else if ( tutorialStep < 120 && !TutorialUtil.HasEquippedWeaponOfType() ) { // Weaponsmith

					BlockQuestDeliveries(false);

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( infoModeNodes.weaponSmith );

					tutorialManager.AddActiveKey( ActionKey.TutorialLockInventory );

					tutorialManager.AddActiveKey( ActionKey.WeaponSmithDialogs );

					tutorialManager.AddActiveKey( ActionKey.WeaponSmithKlick );

				} else if ( tutorialStep < 130 && !TutorialUtil.IsWeaponEquipped() ) { // Weaponsmith again

					TrackStep( Funnel.Second_Castle, FunnelEvent.weaponsmith_closed);

					BlockQuestDeliveries(false);

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( VillageNodes.CastleInfoNode );

					tutorialManager.AddActiveKey( ActionKey.EquipWeaponDialogs );

					tutorialManager.AddActiveKey( ActionKey.EquipWeaponKlick );

				} else if ( tutorialStep < 140 && !TutorialUtil.IsSecondDungeonUnlocked() ) {

					// Progress 130 to 139 splits on the second dungeon: while it is locked the
					// gate and world map are pointed out again, and once it is unlocked the family
					// tree step follows.
					TrackStep(
						Funnel.Second_Castle,
						FunnelEvent.hero_overview_2_closed
					);

					BlockQuestDeliveries( false );

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( infoModeNodes.gate );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1Dialogs );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1ExitVillage );

				} else if ( tutorialStep < 140 && TutorialUtil.IsSecondDungeonUnlocked() ) {

					BlockQuestDeliveries( false );

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( infoModeNodes.familyTree );

					tutorialManager.AddActiveKey( ActionKey.FamilyTreeDialogs );

					tutorialManager.AddActiveKey( ActionKey.FamilyTreeKlick );

				} else if ( tutorialStep < 155 && TutorialUtil.IsEnemyCountZero() ) {

					// Progress 140 to 154 only reaches the chest step when the enemy count is
					// zero. Otherwise it falls through to the finished message, which applies
					// below 157.
					TrackStep( Funnel.Third_Castle, FunnelEvent.tree_exited );

					BlockQuestDeliveries( false );

					nextStep = nextTutorialState;

					infoModeTween.FadeOut( VillageNodes.CastleInfoNode );

					tutorialManager.AddActiveKey( ActionKey.ChestTutorialDialogs );

					tutorialManager.AddActiveKey( ActionKey.ChestTutorialKlick );

				} else if ( tutorialStep < 157 ) {

					BlockQuestDeliveries( false );

					nextStep = nextTutorialState;

					infoModeTween.FadeIn();

					tutorialManager.AddActiveKey( ActionKey.FinishedMessage );

				} else if ( tutorialStep < 160 ) {

					// Progress 157 to 159 ends the castle tutorial and points at the gate with the
					// normal menu. From 160 on, the tutorial-over banner is shown instead.
					TrackStep( Funnel.Third_Castle, FunnelEvent.castle_tutorial_ended );

					BlockQuestDeliveries( false );

					nextStep = SideMenuController.State.Normal;

					infoModeTween.FadeIn();

					tutorialManager.AddActiveKey( ActionKey.FinishedPointGate );

				} else { // Final text and ad placement

					BlockQuestDeliveries( false );

					nextStep = SideMenuController.State.Normal;

					infoModeTween.FadeIn();

					ObjectManagerHub.Instance.BannerManager.ShowBanner( Common.Banner.BannerPlacement.TutorialOver, null, false );
				}

			}
			else {
				// Reached from progress 200 on; the tutorial is switched off only if it is still
				// active.
				if ( tutorialManager.cIsActive ) {
					nextStep = SideMenuController.State.Normal;
					tutorialManager.SetActive(false);
				}
			}

			// Runs for any progress of 200 or more, even when the tutorial was already inactive.
			// So notifications are freed and the skill equip state is updated on every call.
			if( tutorialStep >= 200) {
				nextStep = SideMenuController.State.Normal;
				ObjectManagerHub.Instance.notificationManager.BlockNotifications(false);
				TutorialUtil.UpdateSkillEquipTutorial();
			}

			// The menu state chosen above is forced last, after all keys are set.
			SideMenuController.ForceState( nextStep );

		}

		/// <summary>
		/// Only acts when the first hero added is missing or is not male. It then selects each
		/// living male hero in turn, so the last male in the list ends up current.
		/// </summary>
		private void SetWarriorAsCurrentHero() {
			Hero firstHero = ObjectManagerHub.Instance.HeroManager.GetFirstHeroAddedToList();
			if ( firstHero == null || firstHero.GetGender() != Gender.MALE ) {
				foreach ( Hero hero in ObjectManagerHub.Instance.HeroManager.GetAliveHeroes() ) {
					if ( hero.GetGender() == Gender.MALE ) {
						ObjectManagerHub.Instance.HeroManager.SelectHero( hero.GetID() );
					}
				}
			}
		}

		private void DelayedDungeonExit() {

			BlockQuestDeliveries(false);
			tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1Enter );
			tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1ExitVillage );

		}

		/// <summary>
		/// Only REAL_PHOTON_LOGIN is handled; other login kinds are ignored.
		/// </summary>
		private void OnLoginComplete(LoginEvent e) {
			switch( e.Kind ) {
				case LoginEvent.EventKind.REAL_PHOTON_LOGIN:
                    if (tutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial) < 15)
                    {
                        SpawnUsernameDialog();
                    }
					break;
			}

		}

		private void OnDialogEvent(DialogEvent e) {
		}

		/// <summary>
		/// Clearing the keys here stops the village tutorial keys from staying active after this
		/// object is destroyed.
		/// </summary>
		private void OnDestroy() {
			ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
			ObjectManagerHub.Instance.TutorialManager.ClearActiveKeys();
			Events.Instance.RemoveListener<LoginEvent>(OnLoginComplete);
		}
	}
}
