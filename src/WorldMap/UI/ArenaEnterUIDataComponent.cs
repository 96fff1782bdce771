using Common.ObjectManager;
using Common.UI.Manager;
using UnityEngine;

namespace WorldMap.UI
{
	/// <summary>
	/// The arena's entry dialog (ARENA_ENTER_UI): it shows the player's standing in the arena and
	/// its enter button starts a run.
	/// </summary>
	public class ArenaEnterUIDataComponent : MonoBehaviour, IData<ArenaEnterUIData>
	{
		public ArenaEnterUIData data;

		public WorldMapArenaInfo arenaInfo;

		public UIButton enterButton;

		public void SetData(ArenaEnterUIData data)
		{
			this.data = data;
		}

		public ArenaEnterUIData GetData()
		{
			return data;
		}

		private void Start()
		{
			arenaInfo.SetArena(data.arenaId);
			EventDelegate.Add(enterButton.onClick, Enter);
		}

		private void Enter()
		{
			enterButton.isEnabled = false;
			ObjectManagerHub.Instance.ArenaManager.EnterArena(data.arenaId);
			// The entry is done: the map opens it anew (its standing and button) for the next run.
			ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.ARENA_ENTER_UI);
		}
	}
}
