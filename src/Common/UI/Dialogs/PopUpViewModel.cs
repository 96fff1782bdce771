/*
 * Builds a popup from the PopUpData on the same object: header and text, an optional background
 * close, and one button per ButtonData with its callbacks. After the open hooks run, every label
 * is moved into its own panel drawn one step above the dialog's panel. Destroying the view runs
 * the close hooks. The back action closes the dialog, except for two dialog tags that are handled
 * differently.
 */
using UnityEngine;
using Common.UI.Manager;
using System.Collections.Generic;
using Common.UI.Elements;
using Common.Util;
using Common.UI;
using UIManagement;

namespace Common.UI.Dialogs
{
		public class PopUpViewModel : ViewModel, IHistory
		{
				public UIGrid buttonGrid;
				public UILabel header;
				public UILabel text;
				public GameObject blocker;
				public GameObject panelPrefab;

				private PopUpData data;

				public override void InitViewModel ()
				{
						Transform transform = base.transform;
						UIPanel originalPanel = NGUITools.FindInParents<UIPanel> (transform);
						// A PopUpDataRef with data must be present before this runs; the data is
						// kept for OnDestroy and OnHistoryBack.
						data = GetComponent<PopUpDataRef> ().GetData ();
						//Check if device settings permit localization
						header.text = (data.localize) ? LocaUtil.Localize (data.header) : data.header;
						text.text = (data.localize) ? LocaUtil.Localize (data.text) : data.text;


						if (data.closeOnBgClick)
								blocker.AddComponent<CloseDialogOnClick> ();

						foreach (ButtonData buttonData in data.buttons) {
								// Copied to a local so the anonymous delegate below captures this
								// button's data rather than the shared loop variable.
								ButtonData clickedButton = buttonData;
								GameObject script = NGUITools.InstantiateWithParent (buttonGrid.gameObject, buttonData.buttonPrefab);
								UIUtil.SetText (script, (buttonData.localize) ? LocaUtil.Localize (buttonData.caption) : buttonData.caption);
								UIButton button = script.GetComponent<UIButton> ();
								if (button.onClick != null)
										EventDelegate.Add (button.onClick, buttonData.onButtonClick);
								if (buttonData.closeOnClick)
										EventDelegate.Add (button.onClick, CloseDialog);
								// Unity's bool conversion makes a missing or destroyed target
								// count as false.
								if (buttonData.invokeTarget && buttonData.invokeFunction != null) {
										EventDelegate.Add (button.onClick, delegate() {
							clickedButton.invokeTarget.Invoke (clickedButton.invokeFunction, 0f);
						});
								}
						}

						if (data.invokeTarget != null && data.invokeFunctionOnOpen != null) {
								data.invokeTarget.Invoke (data.invokeFunctionOnOpen, 0f);
						}
						if (data.onOpen != null)
								data.onOpen ();


						List<UIPanel> panels = new List<UIPanel> ();

						// Inactive labels are included, as are the button captions just created.
						// Each new panel goes under the label's old parent and sits one step above
						// the original in depth, sorting order and starting render queue; e.g. an
						// original depth of 10 gives 11 for every label panel.
						UILabel[] labels = GetComponentsInChildren<UILabel> (true);
						foreach (UILabel label in labels) {
								Transform labelTransform = label.transform;
								Transform parent = labelTransform.parent;
								GameObject go = NGUITools.InstantiateWithParent (parent.gameObject, panelPrefab);
								UIPanel newPanel = go.GetComponent<UIPanel> ();
								panels.Add (newPanel);
								newPanel.depth = originalPanel.depth + 1;
								newPanel.sortingOrder = originalPanel.sortingOrder + 1;
								newPanel.renderQueue = originalPanel.renderQueue;
								newPanel.startingRenderQueue = originalPanel.startingRenderQueue + 1;
								labelTransform.parent = go.transform;
						}
						// The original panel joins the list so the offset shifts it too and the
						// labels stay one step above it; with an offset of 5 the depths become 15
						// and 16.
						panels.Add (originalPanel);
						if (data.panelDepthOffset != 0) {
								foreach (UIPanel p in panels)
										p.depth += data.panelDepthOffset;
						}
						buttonGrid.Reposition ();
				}

				void CloseDialog ()
				{
						UIExtension.CloseDialogForObject (this, string.Empty);
				}

				void OnDestroy ()
				{
						// data is null if InitViewModel never ran, so no close hooks fire.
						if (data != null) {
								if (data.invokeTarget && data.invokeFunctionOnClose != null) {
										data.invokeTarget.Invoke (data.invokeFunctionOnClose, 0f);
								}
								if (data.onClose != null)
										data.onClose ();
						}
				}

				public void OnHistoryBack ()
				{
						// Without a config component or a config, the dialog just closes and
						// onHistoryBack is not called.
						UIDialogConfigRef configRef = this.GetComponent<UIDialogConfigRef> ();
						if (configRef) {
								if (configRef.GetConfig() != null) {
										switch (configRef.GetConfig ().tag) {
										// A level-up dialog hands off to the dialog manager's
										// level change sequence instead of closing, and a banner
										// info dialog ignores back entirely.
										case DialogNames.LevelUpDialog:
												Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.PopLevelChangeSequence ();
												return;
										case DialogNames.BannerInfoDialog:
												//Do nothing!
												return;
										}
										CloseDialog ();
										if (data.onHistoryBack != null)
												data.onHistoryBack ();
										return;
								}
						}
						CloseDialog ();
				}
		}
}
