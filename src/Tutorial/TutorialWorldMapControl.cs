using Common.ObjectManager;
using Common.Tracking;
using UnityEngine;

namespace Tutorial {
	/// <summary>
	/// Chooses the world-map tutorial step from saved progress when the scene loads.
	/// </summary>
	public class TutorialWorldMapControl : MonoBehaviour {

		private TutorialManager tutorialManager;

		void Awake() {
			tutorialManager = ObjectManagerHub.manager.tutorialManager;
			TriggerAppropriateTutorialAction();
		}

		private void TrackStep(Common.Tracking.Funnel funnel, FunnelEvent evt) {
			ObjectManagerHub.manager.tutorialManager.TrackFunnelEvent( funnel, evt);
		}

		private void TriggerAppropriateTutorialAction() {
			int tutorialStep = tutorialManager.tutorialGameData.GetProgress( TutorialValue.IntroTutorial );
			if ( tutorialStep < 200 ) {
				if ( !tutorialManager.IsActive ) {
					tutorialManager.SetActive(true);
				}

                tutorialManager.ClearActiveKeys();

				if ( tutorialStep < 160 ) {
					tutorialManager.AddActiveKey(ActionKey.TutorialHideHeroSwitch);
				}

				// Dungeon 1 wins below progress 100. Dungeon 2 applies below 140 once dungeon 1 is
				// unlocked.
				if ( tutorialStep < 100 && !TutorialUtil.IsFirstDungeonUnlocked() ) {

					TrackStep( Funnel.First_Castle, FunnelEvent.world_map_loaded );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1Select );
				}
				else if ( tutorialStep < 140 && !TutorialUtil.IsSecondDungeonUnlocked() ) {

					TrackStep( Funnel.Second_Castle, FunnelEvent.load_worldmap_completed );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon2Select );
				}
				else if( tutorialStep >= 159) {
					ObjectManagerHub.manager.tutorialManager.tutorialGameData.SetProgress(TutorialValue.IntroTutorial, 200, true, false);
					tutorialManager.SetActive(false);
				}
			}
		}
	}
}
