using Common.ObjectManager;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The dungeon keys' dialogs.
	/// </summary>
	public static class DungeonKeysUtil
	{
		/// <summary>
		/// Too few keys to enter: offers the key refill.
		/// </summary>
		public static void ShowLackOfKeysPopup(GameObject parent)
		{
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.DUNGEONKEYS_REFILL_DIALOG, parent);
		}

		/// <summary>
		/// The torches' meter was tapped: offers the keys (torches) to buy.
		/// </summary>
		public static void ShowConsumablesDialog(GameObject parent)
		{
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.DUNGEONKEYS_REFILL_DIALOG, parent);
		}
	}
}
