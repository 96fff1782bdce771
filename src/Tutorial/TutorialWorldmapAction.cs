/*
 * Base for tutorial steps on the world map. While active, it listens for dungeon-selection events
 * and camera state changes and records the selected dungeon and map state. After each change it
 * asks the subclass to re-evaluate its pointers through ValidateDungeonPointers. Activating also
 * evaluates once right away, with the state taken as Overworld until the camera reports a change.
 */
using Common.EventManagement;
using UnityEngine;
using WorldMap;
using WORLDMAP_DUNGEON_EVENT_TYPE = WorldMap.WORLDMAP_DUNGEON_EVENT_TYPE;

namespace Tutorial {
	public abstract class TutorialWorldmapAction : TutorialAction {

		public WorldMapCamera worldmapCamera;

		protected WorldMapDungeonNode currentDungeon;
		protected UIPanel overviewPanel;
		protected WorldMapState currentMapState = WorldMapState.Overworld;

		protected override void SetActive(bool active) {
			base.SetActive( active );
			if ( active ) {
				Events.Instance.AddListener<WorldMapDungeonEvent>(OnDungeonEvent);
				worldmapCamera.onWorldMapStateChanged += OnWorldmapStateChanged;

				// Read from window on each activation; subclasses show or hide the panel through
				// its alpha.
				overviewPanel = window.GetComponent<UIPanel>();

				ValidateDungeonPointers();
			}
			else {
				Events.Instance.RemoveListener<WorldMapDungeonEvent>(OnDungeonEvent);
				// Deactivating unsubscribes both sources, so no further re-evaluation runs until
				// the step is activated again.
				worldmapCamera.onWorldMapStateChanged -= OnWorldmapStateChanged;
			}
		}

		private void OnDungeonEvent(WorldMapDungeonEvent e) {
			switch( e.EventType ) {
				case WORLDMAP_DUNGEON_EVENT_TYPE.DUNGEON_SELECTED:
					OnDungeonSelected(e.Area, e.DungeonNode);
					break;
			}
		}

		private void OnDungeonSelected(WorldMapArea area, WorldMapDungeonNode dungeon) {
			currentDungeon = dungeon;
			ValidateDungeonPointers();
		}

		protected abstract void ValidateDungeonPointers();

		private void OnWorldmapStateChanged(WorldMapState state) {
			currentMapState = state;
			ValidateDungeonPointers();
		}

		private void OnDestroy() {
			if ( Events.Instance != null)
				Events.Instance.RemoveListener<WorldMapDungeonEvent>(OnDungeonEvent);
		}
	}
}
