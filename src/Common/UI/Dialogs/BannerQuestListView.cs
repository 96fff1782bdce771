/*
 * Builds the quest rows through the base list, then stretches an optional banner across them and
 * wires an optional accept button. Accepting and going back both mark new-quest messages read,
 * mark every row old and close the dialog.
 */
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
						base.FillGrid (questList);

						// Anchors use the rows that base.FillGrid just built, with a 45-unit margin
						// on each side.
						if (banner != null) {
								if (questRefs.Count > 0) {
										Transform firstQuest = questRefs [0].transform;
										Transform lastQuest = questRefs [questRefs.Count - 1].transform;
										// Relative 0 ties the banner's left edge to the first
										// row's left edge and relative 1 ties its right edge to
										// the last row's right edge; with no rows the anchors stay
										// as they were.
										banner.leftAnchor.Set (firstQuest, 0, -45);
										banner.rightAnchor.Set (lastQuest, 1, 45);
										banner.ResetAndUpdateAnchors ();
								}
						}
						if (acceptButton != null)
								EventDelegate.Add (acceptButton.onClick, OnAccept);
				}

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
