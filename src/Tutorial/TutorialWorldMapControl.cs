/*
 * Runs when the world map loads and picks the tutorial keys for the current IntroTutorial
 * progress. Below 100 with the first dungeon locked it points at dungeon 1, and below 140 with the
 * second dungeon locked it points at dungeon 2. From 159 on, it sets progress to 200 and ends the
 * tutorial. The checks run in order, and only the first match applies.
 */
using Common.ObjectManager;
using Common.Tracking;
using UnityEngine;

namespace Tutorial {
	public class TutorialWorldMapControl : MonoBehaviour {

		private TutorialManager tutorialManager;

		void Awake() {
			tutorialManager = ObjectManagerHub.Instance.TutorialManager;
			TriggerAppropriateTutorialAction();
		}

		private void TrackStep(Common.Tracking.Funnel funnel, FunnelEvent evt) {
			ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent( funnel, evt);
		}

		private void TriggerAppropriateTutorialAction() {
			int tutorialStep = tutorialManager.pTutorialValues.GetValue( TutorialValue.IntroTutorial );
			if ( tutorialStep < 200 ) {
				if ( !tutorialManager.cIsActive ) {
					tutorialManager.SetActive(true);
				}

                // Keys are cleared first so only the keys for the current step stay active.
                tutorialManager.ClearActiveKeys();

				if ( tutorialStep < 160 ) {
					tutorialManager.AddActiveKey(ActionKey.TutorialHideHeroSwitch);
				}

				if ( tutorialStep < 100 && !TutorialUtil.IsFirstDungeonUnlocked() ) {

					TrackStep( Funnel.First_Castle, FunnelEvent.world_map_loaded );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon1Select );
				}
				else if ( tutorialStep < 140 && !TutorialUtil.IsSecondDungeonUnlocked() ) {

					TrackStep( Funnel.Second_Castle, FunnelEvent.load_worldmap_completed );

					tutorialManager.AddActiveKey( ActionKey.WorldmapDungeon2Select );
				}
				else if( tutorialStep >= 159) {
					// Raising progress to 200 makes later checks in the village and here treat the
					// tutorial as finished.
					ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(TutorialValue.IntroTutorial, 200, true, false);
					tutorialManager.SetActive(false);
				}
			}
		}
	}
}
