/*
 * Builds a paged upgrade browser for one building, with one page per blueprint level labelled with
 * its requirements, plus a max-level page when no further upgrade remains. Each page change from
 * upgradeHeader runs UpdatePreviewAndInfo. It swaps in that level's model, shows its costs and
 * stats, and offers the buy button only on the next level's page. Buying goes through CreateUtil
 * and refreshes the pages when it completes. OpenBuilding opens the building's first overview
 * entry and closes this dialog if that succeeds, and OnDestroy restores the building visual and
 * unhooks the page listener.
 */
using Common.Material;
using Common.UI;
using Common.UI.Elements;
using Common.UI.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using Common.ObjectManager;
using Village.Buildings;
using Village.Util;
using Common.Util;
using Common.Config;
using Common.EventManagement;
using UIManagement;

namespace Village.UI
{
    public partial class UpgradeViewModelNew : ViewModel
    {
        //PUBLIC VARIABLES
        
        public UILabel labelButtonBuy;
        public UIButton buttonBuy;
        public UILabel pageHeader;
        public UILabel level;
        public PageNavWithNamedEntries upgradeHeader;
        
        public UILabel labelUpgradeInfoHeader;
        public UILabel labelUpgradeInfoText;

        public UILabel labelNoMoreUpgrades;

        public UISprite currencyIcon;

        public Transform modelParent;
        public Transform modelContainer;

        public Light modelLight;

        public UIButton enterButton;
        
        //PRIVATE VARIABLES
        private Building data;
        private VisualBuilding visualBuilding;
        
        //INIT
        public override void InitViewModel()
        {
            data = this.GetInterface<IData<Building>>().GetData();

            if (data == null)
            {
                return;
            }

            visualBuilding = ObjectManagerHub.Instance.ZoneController.GetVisualBuilding(data.GetBuildingId());

            labelNoMoreUpgrades.gameObject.SetActive(false);

            // Hooked before UpdateData, so a page event raised while the pages are set is handled.
            upgradeHeader.Dispatcher.AddListener<PageNavEvent>(UpdatePreviewAndInfo);

            UpdateData();
        }
        
        private void UpdateData()
        {
            pageHeader.text = TypeUtil.GetLocalizedTypeName(data.GetBlueprint());
            
            level.text = data.GetUpgradeDescription();


            BuildingUtil.SetupModel(modelParent, data.GetBlueprint().modelInstanceId());

            List<BuildingLevel> levels = data.GetBlueprint().levels;

            List<string> upgradeHeaderEntries = new List<string>(levels.Count);
            for (int i = 0; i < levels.Count; i++)
            {
                upgradeHeaderEntries.Add(BuildingUtil.GetUpgradeRequirements(data, data.GetLevelNumberAt(i)));
            }

            // The extra page is appended when there is no next level, or when the next level's
            // number minus one equals the level count. With three levels, a next level numbered 4
            // gives 4 - 1 == 3.
            if (data.GetNextLevel() == null || data.GetNextLevel().level - 1 == data.GetBlueprint().levels.Count)
            {
                upgradeHeaderEntries.Add(LocaUtil.Get("MAX_LEVEL_REACHED"));
            }

            upgradeHeader.Entries = upgradeHeaderEntries;

            if (data.GetNextLevel() != null)
            {
                // Opens on the next level's page. Otherwise it opens on the last page, which is
                // the max-level page when one was appended.
                upgradeHeader.CurrentPage = data.FindLevelIndex(data.GetNextLevel().level);

            }
            else
            {
                upgradeHeader.CurrentPage = upgradeHeader.PageCount - 1;
            }
        }
        
        /// <summary>
        /// Shows the chosen page's level: its model, what it brings and what it costs to build.
        /// Only the next level's page can be bought; the page past the last level tells that there
        /// are no more upgrades.
        /// </summary>
        private void UpdatePreviewAndInfo(PageNavEvent e)
        {
            // A level number of -1 is treated as the max-level page, which clears both info
            // labels.
            int pageLevel = data.GetLevelNumberAt(e.Index);
            BuildingLevel next = data.GetNextLevel();
            bool isNext = next != null && pageLevel == next.level;

            // Old children are destroyed first so models from earlier pages do not pile up in the
            // container.
            foreach (Transform model in modelContainer)
            {
                Destroy(model.gameObject);
            }
            GameObject levelModel = BuildingUtil.GetModelForBuildingLevel(data, pageLevel);
            if (levelModel != null)
            {
                NGUITools.AddChild(modelContainer.gameObject, levelModel);
            }

            labelNoMoreUpgrades.gameObject.SetActive(pageLevel == -1);
            labelUpgradeInfoHeader.text = pageLevel == -1 ? string.Empty : BuildingUtil.GetBuildingUpgradeCostsForDisplay(data, pageLevel);
            labelUpgradeInfoText.text = pageLevel == -1 ? string.Empty : BuildingUtil.GetBuildingStatsForDisplay(data, pageLevel);

            // isNext is false whenever there is no next level, so no page can be bought then.
            buttonBuy.gameObject.SetActive(isNext);
            if (isNext)
            {
                labelButtonBuy.text = TextUtil.FormatInteger(next.cost);
                currencyIcon.spriteName = CurrencyUtil.GetCurrencyKey(data.GetBlueprint().currency);
            }
            enterButton.gameObject.SetActive(data.HasDialogComponent());
        }

        //LOGIC
        
        public void UpgradeBuilding()
        {
            // A failed precondition shows a generic OK popup instead of starting the upgrade.
            if (data.CanUpgrade())
            {                
                CreateUtil.Create(data, OnUpgradeFinished, null, gameObject);
            }
            else
            {
                PopUpUtil.ShowPopUp
                ("UNABLE_TO_UPGRADE", "UPGRADE_PRECONDITION_NOT_FULFILLED", null, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, true, true, null, 0);
            }
        }

        public void OpenBuilding()
        {
            // Uses the first overview entry's open callback; the upgrade dialog closes only when
            // that callback returns true.
            if (BuildingUtil.GetOverviewData(data).buttonData[0].OpenDialog(gameObject))
            {
                this.CloseDialogForObject(UIDialogListener.DefaultTarget);
            }
        }
        
        //EVENTS
        
        void OnUpgradeFinished(
            bool success)
        {
            // Unity reports a destroyed object as equal to null, so a callback that arrives after
            // this dialog was destroyed returns before touching its labels.
            if (this == null)
            {
                return;
            }

            UpdateData();
        }

        //UNITY
        
        void OnDestroy()
        {
            if (visualBuilding != null)
            {
                visualBuilding.SetState(VBUILDING_STATE.NORMAL);                
            }

            // Removing the listener keeps the dispatcher from calling UpdatePreviewAndInfo on this
            // destroyed view model.
            upgradeHeader.Dispatcher.RemoveListener<PageNavEvent>(UpdatePreviewAndInfo);
        }

        public Building GetBuilding()
        {
            // Null when InitViewModel found no building or has not yet run.
            return data;
        }
    }
}
