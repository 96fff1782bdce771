/*
 * Moves the tutorial on once a given building reaches a required level, and steers a hint pointer
 * through a paged view until the right page is shown. While the action is active it listens to
 * building events and page-navigation events; deactivating removes both listeners and drops the
 * pointer. Each building event re-checks the building held by the upgrade view on
 * buildingRefParent. When its blueprint id and level both match, the success value set is written
 * and this action's key is swapped for resultKey.
 */
using Common.ObjectManager;
using UnityEngine;
using Object = UnityEngine.Object;
using Common.EventManagement;
using Game;
using Village.Buildings;
using Village.UI;
using Common.UI.Elements;

namespace Tutorial
{
    public class BuildingUpgradeTutorialAction : TutorialAction
    {
        public GameObject buildingRefParent;
        public int buildingId;
        public int neededBuildingLevel;
        public TutorialValueSet successValueSet;
        public ActionKey resultKey;

        public int targetPage;
        public PageNavWithNamedEntries pageNav;

        private HintPointer pointer;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);

            if (active)
            {
				ObjectManagerHub.Instance.BuildingManager.Dispatcher.AddListener<BuildingEvent>(OnBuildingEvent);
				pageNav.Dispatcher.AddListener<PageNavEvent>(OnPageNavEvent);

				// The pointer is only set while active, and OnPageNavEvent depends on it.
				pointer = pointObject.GetComponentInChildren<HintPointer>();
            }
            else
            {
				ObjectManagerHub.Instance.BuildingManager.Dispatcher.RemoveListener<BuildingEvent>(OnBuildingEvent);
				pageNav.Dispatcher.RemoveListener<PageNavEvent>(OnPageNavEvent);

				pointer = null;
            }
        }

        private void OnPageNavEvent(PageNavEvent e)
        {
            // Example: with targetPage 2, index 0 points at the right arrow, index 3 at the left
            // arrow, and index 2 at pointTarget.
            if (e.Index < targetPage)
            {
                pointer.SetTarget(pageNav.arrowRight.transform);
            }
            else if (e.Index > targetPage)
            {
                pointer.SetTarget(pageNav.arrowLeft.transform);
            }
            else
            {
                pointer.SetTarget(pointTarget);
            }
        }

        private void OnBuildingEvent(BuildingEvent e)
        {
            // Every building event runs the check, not only upgrades of this building; the id and
            // level tests decide.
            if(CheckUpgradeCondition())
            {
                // The current key is removed before resultKey is added, which hands the tutorial
                // over to the next step.
                ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
                ObjectManagerHub.Instance.TutorialManager.AddActiveKey(resultKey);
            }
        }

        private bool CheckUpgradeCondition()
        {
            if (buildingRefParent != null)
            {
				UpgradeViewModelNew upgradeViewModel = buildingRefParent.GetComponent<UpgradeViewModelNew>();
				Building building = upgradeViewModel.GetBuilding();

				if (building.GetBlueprint().id == this.buildingId)
				{
					if(building.GetCurrentLevel().level >= neededBuildingLevel)
					{
                        // The success values are written inside the check itself, before the keys
                        // are swapped.
                        ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(successValueSet);
						return true;
					}
				}
			}
			return false;
        }
    }
}
