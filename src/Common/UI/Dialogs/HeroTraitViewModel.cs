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
            // Depends on the hierarchy: the chooser must be a child named "@chooser" two levels
            // above this object.
            this.chooser = base.gameObject.transform.parent.parent.FindChild("@chooser").GetComponent<HeroDisplayChooser>();
            Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
            Events.Instance.AddListener<AttributeChangedEvent>(new Events.EventDelegate<AttributeChangedEvent>(this.OnAttributesChanged));
            // Without a current hero the refresh is deferred; OnEnable rebuilds once a hero
            // exists.
            if (ObjectManagerHub.Instance.heroStore.currentHero == null)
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
            // Rebuilds on every enable while a hero exists; the dirty flag is only cleared, never
            // checked for the rebuild.
            if (ObjectManagerHub.Instance.heroStore.currentHero != null)
            {
                if (this.IsDirty)
                {
                    this.IsDirty = false;
                }
                this.UpdateState();
            }
        }

        /// <summary>
        /// The null default lets this be called directly as well as by the event.
        /// </summary>
        private void OnHeroChanged(HeroChangedEvent e = null)
        {
            this.UpdateState();
        }

        private void OnAttributesChanged(AttributeChangedEvent e)
        {
            // mAttributes is reloaded only on attribute changes; a hero change reuses the current
            // list.
            this.mAttributes = AttributeUtil.GetAttributes(ObjectManagerHub.Instance.heroStore.currentHero);
            this.UpdateState();
            this.chooser.UpdateHeroes();
        }

        private void OnDestroy()
        {
            Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
            Events.Instance.RemoveListener<AttributeChangedEvent>(new Events.EventDelegate<AttributeChangedEvent>(this.OnAttributesChanged));
        }
    }
}
