/*
 * Keeps a paged inventory view in step with page navigation. Each PageNavEvent records the chosen
 * page index, centers the grid on that page's tab object and retitles the label. When this object
 * is destroyed, the handler is detached from the page navigator's dispatcher.
 */
using System;
using System.Collections.Generic;
using Common.EventManagement;
using Common.UI;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace AssemblyCSharp
{
    public class MultiInventoryViewModel : MonoBehaviour
    {
        public GameObject heroViewTemplate;
        public GameObject inventoryTab;
        public PageNavBehaviour pageNav;

        public UICenterOnChild center;
        public UIGrid inventoryGrid;

        public UILabel inventoryLabel;

        protected List<SpecificHeroEquipmentView> heroViews;
        protected int currentPageIndex;
        protected List<GameObject> pageTabs = new List<GameObject>();

        public void OnPageNavEvent( PageNavEvent e )
        {
            currentPageIndex = e.Index;
            center.CenterOn(pageTabs[currentPageIndex].transform);
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            // A tab carrying an InventoryViewModel gets the localized inventory title, and any
            // other tab shows its GameObject name. currentPageIndex must be a valid index into
            // pageTabs.
            var vm = pageTabs[currentPageIndex].GetComponent<InventoryViewModel>();

            if( vm != null )
            {
                inventoryLabel.text = LocaUtil.Get(LocaKeys.INVENTORY);
            }
            else
            {
                inventoryLabel.text = pageTabs[currentPageIndex].name;
            }
        }

        private void OnDestroy()
        {
            pageNav.Dispatcher.RemoveListener<PageNavEvent>(OnPageNavEvent);
        }
    }
}
