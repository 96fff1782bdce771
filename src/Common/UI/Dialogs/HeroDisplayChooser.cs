/*
 * Keeps a HeroDisplay in step with the heroes. On each enable it shows all alive heroes when no
 * GameManagerBase instance exists, and otherwise only the active hero; on disable it resets the
 * display. The hero-change listener lives from Start to OnDestroy, so it stays registered while
 * the object is disabled. The activeInHierarchy check stops a hidden chooser from clearing the UI
 * selection.
 */
namespace Common.UI.Dialogs
{
    using Common.EventManagement;
    using Common.ObjectManager;
    using Common.UI.Elements;
    using Game.Core;
    using UnityEngine;

    public class HeroDisplayChooser : MonoBehaviour
    {
        public HeroDisplay display;

        private void Start()
        {
            Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
        }

        private void OnEnable()
        {
            this.UpdateHeroes();
        }

        public void UpdateHeroes()
        {
            if (GameManagerBase.GetInstance() == null)
            {
                this.display.SetHeroes(ObjectManagerHub.Instance.HeroManager.GetAliveHeroes());
            }
            else
            {
                this.display.SetHero(ObjectManagerHub.Instance.HeroManager.GetActiveHero());
            }
        }

        private void OnDisable()
        {
            this.display.Reset();
        }

        private void OnHeroChanged(HeroChangedEvent e)
        {
            if (base.gameObject.activeInHierarchy)
            {
                SelectedUIEvent.Trigger(EventFlag.Clear);
            }
        }

        private void OnDestroy()
        {
            Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
        }
    }
}
