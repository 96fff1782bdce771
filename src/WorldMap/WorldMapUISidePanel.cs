using Common.EventManagement;
using Common.UI;
using UnityEngine;
using WorldMap.UI;

namespace WorldMap
{
	/// <summary>
	/// The world map's side panel: it shows the dungeon or arena selected on the map, in a fresh
	/// copy of its dungeon view each time, while the camera is in an area. Its enter button is the
	/// view's.
	/// </summary>
	public class WorldMapUISidePanel : MonoBehaviour
	{
		public WorldMapDungeonViewModel dungeonViewTemplate;

		public UIButton enterDungeonBtn;

		private WorldMapDungeonViewModel dungeonView;

		private WorldMapDungeonData selected;

		public bool IsOpen { get; private set; }

		public void Init()
		{
			Events.Instance.AddListener<WorldMapDungeonEvent>(OnDungeonEvent);
			gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			Events.Instance.RemoveListener<WorldMapDungeonEvent>(OnDungeonEvent);
		}

		private void OnDungeonEvent(WorldMapDungeonEvent e)
		{
			selected = new WorldMapDungeonData();
			selected.triggerSceneName = string.Empty;
			selected.isArena = e.EventType == WORLDMAP_DUNGEON_EVENT_TYPE.ARENA_SELECTED;
			selected.dungeonId = selected.isArena ? e.ArenaNode.ArenaId : e.DungeonNode.dungeonId;
			selected.dungeonIdString = selected.isArena ? Common.ObjectManager.ObjectManagerHub.Instance.ArenaManager.GetArenaInfo(e.ArenaNode.ArenaId).arena_name : null;
			if (IsOpen)
			{
				UpdateDungeonView();
			}
		}

		public void Open()
		{
			IsOpen = true;
			gameObject.SetActive(true);
			UpdateDungeonView();
		}

		/// <summary>Opens the panel once the loading screen is gone.</summary>
		public void SetToOpen()
		{
			Open();
		}

		public void Close()
		{
			IsOpen = false;
			gameObject.SetActive(false);
		}

		/// <summary>Shows the selection in a new copy of the dungeon view.</summary>
		public void UpdateDungeonView()
		{
			if (selected == null)
			{
				return;
			}
			if (dungeonView != null)
			{
				Destroy(dungeonView.gameObject);
			}
			dungeonView = NGUITools.AddChild(gameObject, dungeonViewTemplate.gameObject).GetComponent<WorldMapDungeonViewModel>();
			dungeonView.GetComponent<WorldMapDungeonDataRef>().SetData(selected);
			dungeonView.gameObject.SetActive(true);
			// The new copy's enter button keeps the lock (WorldMapUI.Lock) of the one before, the template's at first.
			UIUtil.SetButtonState(dungeonView.enterButton, enterDungeonBtn.isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
			enterDungeonBtn = dungeonView.enterButton;
		}
	}
}
