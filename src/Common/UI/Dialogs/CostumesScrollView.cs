/*
 * Lays out the active hero's costume blueprints in a five-column grid inside a recycling scroll
 * view, with each recycled row GameObject showing one entry per column. The columns are rebuilt on
 * Initialize, on every enable, and on each HeroChangedEvent while the view is enabled. Selecting a
 * costume cell records its id for highlighting and, when the costume is unlocked and a hero is
 * active, equips it and reports the hero state. Each row's CostumeRef children are looked up once
 * and then cached by GameObject.
 */
namespace Common.UI.Dialogs
{
    using Common.EventManagement;
    using Common.Item;
    using Common.ObjectManager;
    using Common.UI.Elements;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CostumesScrollView : WrapperScrollView
    {
        /// <summary>
        /// Column c holds the blueprints whose list index j gives j % 5 == c; for example, 12
        /// costumes put 3 in columns 0 and 1 and 2 in columns 2 to 4.
        /// </summary>
        private List<CostumeBlueprint>[] cols;
        private bool isDirty;
        private Dictionary<GameObject, CostumeRef[]> goToChildRefs = new Dictionary<GameObject, CostumeRef[]>();

        protected override void Initialize()
        {
            base.Initialize();
            this.UpdateCostumes();
        }

        private void UpdateCostumes()
        {
            // Fresh lists are built on every call, so blueprints from a previous hero never
            // remain.
            this.cols = new List<CostumeBlueprint>[5];
            for (int i = 0; i < this.cols.Length; i++)
            {
                this.cols[i] = new List<CostumeBlueprint>();
            }
            Costumes costumes = ObjectManagerHub.Instance.InventoryManager.GetHeroCostumes();
            List<CostumeBlueprint> allCostumesBP = costumes.GetAllCostumesBP();
            for (int j = 0; j < allCostumesBP.Count; j++)
            {
                this.cols[j % this.cols.Length].Add(allCostumesBP[j]);
            }
            // Column 0 always holds the most entries (n divided by 5, rounded up), so it sets the
            // row count: 12 costumes give 3 rows, and none gives 0.
            base.SetupSize(this.cols[0].Count);
        }

        private void OnHeroChanged(HeroChangedEvent e)
        {
            this.UpdateCostumes();
        }

        protected override void OnEnableActions()
        {
            // Paired with the removal in OnDisableActions, so hero changes rebuild the grid only
            // while the view is enabled.
            Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
            this.UpdateCostumes();
        }

        protected override void OnDisableActions()
        {
            Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
        }

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
            CostumeRef costumeRef = e.SelectedGameObject.GetComponent<CostumeRef>();
            if (costumeRef != null)
            {
                base.selectedIndex = 1;
                // ConfigureGameObject highlights the cell whose id matches this value.
                base.selectedObjBounds = costumeRef.GetId();
                // Locked costumes are only highlighted, never equipped.
                if (costumeRef.GetState() == CostumeRef.State.Unlocked)
                {
                    if (ObjectManagerHub.Instance.HeroManager.GetActiveHero() != null)
                    {
                        ObjectManagerHub.Instance.HeroManager.GetActiveHero().EquipCostume(costumeRef.GetId(), true);
                        ObjectManagerHub.Instance.HeroManager.ReportActiveHeroState();
                    }
                }
            }
        }

        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            if (this.cols != null)
            {
                // The column counter follows the order of the cached refs and also indexes
                // cachedElements.
                CostumeRef[] cachedCostumeRefs = this.GetCachedCostumeRefs(go);
                int column = 0;
                foreach (CostumeRef costumeRef in cachedCostumeRefs)
                {
                    int count = this.cols[column].Count;
                    // Shorter columns get null in the last row: with 12 costumes, row 2 fills
                    // columns 0 and 1 and passes null to columns 2 to 4.
                    CostumeBlueprint data = (count <= index) ? null : this.cols[column][index];
                    costumeRef.SetData(data);
                    cachedElements[column].IsHighlighted(base.selectedObjBounds == costumeRef.GetId());
                    column++;
                }
            }
        }

        private CostumeRef[] GetCachedCostumeRefs(GameObject go)
        {
            CostumeRef[] componentsInChildren = null;
            if (!this.goToChildRefs.TryGetValue(go, out componentsInChildren))
            {
                // Passing true includes inactive children, so hidden cells are found as well;
                // caching avoids searching the hierarchy again each time a row is reused.
                componentsInChildren = go.GetComponentsInChildren<CostumeRef>(true);
                this.goToChildRefs[go] = componentsInChildren;
            }
            return componentsInChildren;
        }

        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
            }
        }
    }
}
