/*
 * Guides the player to one world-map dungeon, the one named by dungeonIdString. In the overworld a
 * hint pointer shows on the area icon. Inside the area, the overview panel lights up while another
 * dungeon is selected. Once the target dungeon itself is selected, dungeonSelectedAction is
 * switched on after half a second.
 */
using Common.EventManagement;
using Common.Tracking;
using Common.Util;
using UnityEngine;
using WorldMap;

namespace Tutorial {
	public class TutorialDungeonSelectAction : TutorialWorldmapAction {
		public string dungeonIdString;
		private WorldMapDungeonNode dungeon;
		public ActionKey dungeonSelectedAction;

		public WorldMapArea worldmapArea;
		public GameObject hintPointerPrefab;
		private GameObject hintPointer;

		protected override void SetActive(bool active) {

			// The dungeon is looked up on every call, before base.SetActive. The base call runs
			// ValidateDungeonPointers, which compares currentDungeon against this field, so the
			// field must already be set.
			dungeon = worldmapCamera.dungeonPathProgress.GetDungeonByIdString( dungeonIdString );
			worldPointerTarget = dungeon.transform;

			if ( active ) {
				// The pointer is created once and reused. Zero local position and unit scale pin
				// it exactly onto the area icon it is parented to.
				if ( hintPointer == null ) {
					hintPointer = Object.Instantiate( hintPointerPrefab ) as GameObject;
					hintPointer.transform.parent = worldmapArea.GetIcon().transform;
					hintPointer.transform.localPosition = Vector3.zero;
					hintPointer.transform.localScale = Vector3.one;
				}
			}


			base.SetActive( active );

		}
		
		protected override void ValidateDungeonPointers() {
			
			// The key is removed and every hint is hidden first, so each check starts from nothing
			// shown. Then the current map state decides what to show again.
			Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey( dungeonSelectedAction );


			ToggleOverviewPointer( false );
			overviewPanel.alpha = 0f;

			if ( currentMapState == WorldMapState.Area ) {
				if ( currentDungeon == dungeon ) {
					// Delayed pointer
					Invoker.Invoke( DelayedPointer, 0.5f );
				}
				else {
					// Delayed highlight
					overviewPanel.alpha = 1f;
				}
			}

			if ( currentMapState == WorldMapState.Overworld ) {
				ToggleOverviewPointer( true );
			}
		}

		private void ToggleOverviewPointer(bool value) {
			hintPointer.SetActive( value );
		}

		private void DelayedPointer() {
			Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey( dungeonSelectedAction );
		}
	}
}
