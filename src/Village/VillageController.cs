/*
 * Sets up the village scene when it starts. It forces the touch joystick into a paused state,
 * opens the debug, info-mode and hero HUD dialogs, opens chat when no side menu is open, and hides
 * the loading screen. It also subscribes to dialog events. When the preloader dialog is destroyed,
 * it shows the three village-entry banner placements as one sequence. The subscription is removed
 * in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;
using Common.ObjectManager;
using UIManagement;
using Common.Banner;
using Common.EventManagement;
using Common.UI;
using Game.UI;

namespace Village
{
	public class VillageController : MonoBehaviour
	{
		void Awake()
		{
		}
		
		void Start()
		{
			if (ObjectManagerHub.Instance.TutorialManager.IsIntroCompleted())
				TouchJoystick.PauseByForce();

			ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialog);

			GameObject d = this.ShowDialog(DIALOG_TYPE.DEBUG_DIALOG, gameObject);
			GameObject d1 = this.ShowDialog(DIALOG_TYPE.INFOMODE, gameObject);
			GameObject d2 = this.ShowDialog(DIALOG_TYPE.HERO_HUD, gameObject);
			// The side menu (settings, chat, friends...) stands beside the HUD; one still open from an earlier visit stays.
			if (!ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.SIDE_MENU_DIALOG))
				Common.UI.Dialogs.ChatUtil.OpenChatDialog();

			TouchJoystick.PauseByForce();

			LoadingScreen.SetVisible(false);
		}
		
		private void OnDialog(DialogEvent e) 
		{
			if (e.EventType == DialogEventType.Destroyed)
			{
				if (e.GetDialogType() == DIALOG_TYPE.PRELOADER) {						
					BannerManager bm = ObjectManagerHub.Instance.BannerManager;
					
					List<BannerPlacement> placements = new List<BannerPlacement>() {BannerPlacement.EnterVillage1, BannerPlacement.EnterVillage2, BannerPlacement.EnterVillage3};
					
					bm.ShowSequence(placements, null, false);
				}
			}
		}
		
		void OnDestroy() 
		{
			// The hub may no longer hold a dialog manager during teardown, so the unsubscribe is
			// guarded.
			if (ObjectManagerHub.Instance.DialogManager != null)
				ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialog);
		}
	}
}
