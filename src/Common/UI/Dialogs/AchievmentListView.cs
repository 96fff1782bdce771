/*
 * Shows up to four achievement cells in a grid, plus a badge that is visible when any cell can be
 * claimed. Each time the view is enabled it waits for the achievement manager's request to finish.
 * It then rebuilds the cells, registers their listeners and updates the badge. Listeners are
 * unregistered before cells are destroyed and when the view is destroyed.
 */
using UIManagement;
using UnityEngine;
using System.Collections.Generic;
using Common.Achievements;
using Common.Util;

namespace Common.UI.Dialogs
{
		public class AchievmentListView : MonoBehaviour
		{
				public GameObject infoBadge;
				public GameObject achievementPrefab;
				public UIGrid achievmentGrid;

				private int CELLS_COUNT = 4;
				private List<SideMenuAchievementRef> achievements = new List<SideMenuAchievementRef> ();
		
				/// <summary>
				/// Each time it is shown, the list asks the server for the achievements and fills
				/// itself; its cells follow the achievements until it is gone.
				/// </summary>
				private void OnEnable ()
				{
						ObjectManager.ObjectManagerHub.Instance.AchievementManager.RequestAchievements (() => {
								UpdateAchievementList ();
								RegisterAchievmentListeners ();
								TriggerInfoBadge ();
						});
				}

				private void OnDestroy ()
				{
						UnregisterAchievmentListeners ();
				}

				public void UpdateAchievementList ()
				{
						// Old cells are unregistered before they are destroyed. The new cells are
						// not registered here, so a caller must follow with
						// RegisterAchievmentListeners, as OnEnable does.
						ClearAchievements ();
						Achievement[] displayedAchivements = AchievementUtil.GetTypeAchievments ();
						// Cell count is the smaller of CELLS_COUNT and the array length: 6
						// achievements give 4 cells, 2 give 2.
						for (int i = 0; i < CELLS_COUNT && i < displayedAchivements.Length; i++) {
								GameObject go = NGUITools.InstantiateWithParent (achievmentGrid.gameObject, achievementPrefab);
								SideMenuAchievementRef views = go.GetComponent<SideMenuAchievementRef> ();
								views.SetData (displayedAchivements [i]);
								achievements.Add (views);
						}
						achievmentGrid.Reposition ();
				}

				private void ClearAchievements ()
				{
						UnregisterAchievmentListeners ();
						GameObjectUtil.DestroyChildren(achievmentGrid.gameObject);
						achievements.Clear ();
				}
		
				public void RegisterAchievmentListeners ()
				{
						achievements.ForEach (a => a.Register ());
				}
		
				public void UnregisterAchievmentListeners ()
				{
						achievements.ForEach (a => a.UnRegister ());
				}
		
				public void TriggerInfoBadge ()
				{
						// Stops at the first claimable cell; with no cells the badge is hidden.
						bool shouldGetClicked = false;
						foreach (SideMenuAchievementRef achievment in achievements) {
								if (achievment.ReadyToClaim ()) {
										shouldGetClicked = true;
										break;
								}
						}
						infoBadge.SetActive (shouldGetClicked);
				}
		}
}
