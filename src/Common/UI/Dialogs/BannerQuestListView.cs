using System.Collections.Generic;
using Common.Quest;
using Common.UI.Dialogs;
using UnityEngine;
using Common.Util;
using UIManagement;

namespace Common.UI.Dialogs
{
		public class BannerQuestListView : QuestListViewModel, IHistory
		{
		
				public UIWidget banner;
				public UIButton acceptButton;
				public UITable questTable;

				protected override void FillGrid (List<QuestInstance> questList)
				{
						// Anchors use the grid's children as they are before base.FillGrid runs,
						// with a 45-unit margin on each side.
						if (banner != null) {
								if (questGrid.transform.childCount > 0) {
										Transform firstQuest = questGrid.transform.GetChild (0);
										Transform lastQuest = questGrid.transform.GetChild (questGrid.transform.childCount - 1);
										banner.leftAnchor.Set (firstQuest, 0, -45);
										banner.rightAnchor.Set (lastQuest, 1, 45);
										banner.ResetAndUpdateAnchors ();
								}
						}
						if (acceptButton != null)
								EventDelegate.Add (acceptButton.onClick, OnAccept);
			
						base.FillGrid (questList);
				}

				/// <summary>
				/// Marks new-quest messages read and every listed quest as old before closing, so
				/// they are not shown as new again.
				/// </summary>
				public void OnHistoryBack ()
				{
						MessageUtil.MarkMessagesRead (MessageUtil.MessageType.NewQuest);
						questRefs.ForEach (questRef => questRef.MarkAsOld ());
						UIExtension.CloseDialogForObject (this, string.Empty);
				}

				private void OnAccept ()
				{
						OnHistoryBack ();
				}
		}
}
