/*
 * Keeps exitAction active while the world map is in the Overworld or Area state and removes it in
 * any other state. This is rechecked on each dungeon selection or map state change.
 */
using Common.EventManagement;
using Common.Tracking;
using UnityEngine;
using WorldMap;

namespace Tutorial {
	public class TutorialExitWorldmapAction : TutorialWorldmapAction {
		public ActionKey exitAction;

		protected override void ValidateDungeonPointers() {

			switch( currentMapState ) {
				case WorldMapState.Overworld:
				case WorldMapState.Area:
					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey( exitAction );
					break;
				default:
					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey( exitAction );
					break;
				
			}
		}
	}
}
