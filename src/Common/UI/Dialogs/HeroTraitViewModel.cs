/*
 * Keeps a grid of HeroTraitRef rows matched to the active hero's traits, and refreshes it on init,
 * on enable, when the hero changes and when attributes change. Rows are reused across refreshes,
 * and attribute changes also make the hero chooser update.
 */
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public partial class HeroTraitViewModel : ViewModel
    {
        public HeroDisplayChooser chooser;

        public UIGrid traitGrid;

        public GameObject traitPrefab;

        public List<HeroTraitRef> traitRefs = new List<HeroTraitRef>();

        private List<KeyValuePair<string, HeroTraitAttribute>> mAttributes = new List<KeyValuePair<string, HeroTraitAttribute>>();

        public override void InitViewModel()
        {
            // Expects a sibling named "@chooser" under this object's grandparent; if it is
            // missing, FindChild returns null and this throws.
            this.chooser = base.gameObject.transform.parent.parent.FindChild("@chooser").GetComponent<HeroDisplayChooser>();
            Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
            Events.Instance.AddListener<AttributeChangedEvent>(new Events.EventDelegate<AttributeChangedEvent>(this.OnAttributesChanged));
            // With no active hero yet, the refresh is put off by marking the view dirty; OnEnable
            // clears the mark and refreshes once a hero exists.
            if (ObjectManagerHub.Instance.HeroManager.GetActiveHero() == null)
            {
                this.IsDirty = true;
            }
            else
            {
                this.UpdateState();
            }
        }

        private void OnEnable()
        {
            if (ObjectManagerHub.Instance.HeroManager.GetActiveHero() != null)
            {
                if (this.IsDirty)
                {
                    this.IsDirty = false;
                }
                this.UpdateState();
            }
        }

        /// <summary>
        /// The null default lets this be called without an event.
        /// </summary>
        private void OnHeroChanged(HeroChangedEvent e = null)
        {
            this.UpdateState();
        }

        private void OnAttributesChanged(AttributeChangedEvent e)
        {
            // UpdateState reloads the traits of the hero shown.
            this.UpdateState();
            this.chooser.UpdateHeroes();
        }

        /// <summary>
        /// One row of traitRefs for each of the active hero's traits, made from traitPrefab under
        /// the grid when there are more traits than rows; rows left over are hidden.
        /// </summary>
        private void UpdateState()
        {
            this.mAttributes = AttributeUtil.GetTraitAttributes(ObjectManagerHub.Instance.HeroManager.GetActiveHero());
            for (int i = 0; i < this.mAttributes.Count; i++)
            {
                // Rows are appended one at a time as i reaches the current count, and are never
                // destroyed, only hidden.
                if (i == this.traitRefs.Count)
                {
                    this.traitRefs.Add(NGUITools.AddChild(this.traitGrid.gameObject, this.traitPrefab).GetComponent<HeroTraitRef>());
                }
                this.traitRefs[i].gameObject.SetActive(true);
                // Only the Value of each pair is passed on; the string key is not used here.
                this.traitRefs[i].SetData(this.mAttributes[i].Value);
            }
            for (int i = this.mAttributes.Count; i < this.traitRefs.Count; i++)
            {
                this.traitRefs[i].gameObject.SetActive(false);
            }
            // Repositions after the show and hide passes, so hidden rows leave no gaps in the
            // grid.
            this.traitGrid.Reposition();
        }

        private void OnDestroy()
        {
            Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
            Events.Instance.RemoveListener<AttributeChangedEvent>(new Events.EventDelegate<AttributeChangedEvent>(this.OnAttributesChanged));
        }
    }
}
