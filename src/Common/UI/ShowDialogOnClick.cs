/*
 * Hooks a button click up to open a dialog of the configured type through the hub's dialog
 * manager. If dontShowInDungeon is set, the dialog is skipped while the current activity has a
 * dungeon.
 */
using Common.Util;
using UnityEngine;

namespace Common.UI
{
	public class ShowDialogOnClick : MonoBehaviour
	{
		public DIALOG_TYPE dialogToSpawn;
		public UIButton showUIButton;
		public bool dontShowInDungeon;

		void Start()
		{
			// Registers in Start, so showUIButton must be assigned before then.
			EventDelegate.Add(showUIButton.onClick, ShowUI);
		}

		void ShowUI()
		{
			if (!dontShowInDungeon || !ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon())
			{
				ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowDialog(dialogToSpawn, gameObject);
			}
		}
	}
}
