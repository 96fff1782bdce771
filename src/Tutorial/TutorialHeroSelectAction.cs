//////////////////////////////////////////////////////////
// TutorialHeroSelectAction.cs
// Created by Assembly\Create from TutorialAction on Sat Jun 16 20:58:24 CEST 2012
// In the Editor do not overwrite this file!
//
//////////////////////////////////////////////////////////

using UnityEngine;
using System.Collections.Generic;

using Common.Hero;
using Common.ObjectManager;
using Village;
using Common.UI;

namespace Tutorial
{		
	/// <summary>
	/// On activation, selects a hero shown on one of the hero stages, disables the stage colliders
	/// and hands control to followAction.
	/// </summary>
	public class TutorialHeroSelectAction : TutorialAction
	{
        public HeroStage[] heroStages;
        public ActionKey followAction;
        public HeroSelection heroSelection;

        protected override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active)
            {
                // Every stage that has a ModelSetup child gets its collider disabled. The stage's
                // model name is then compared with each unlocked alive hero's name. The break
                // leaves only the inner loop, so a later matching stage overwrites foundHero. For
                // example, if stages A and B both match, B's hero is selected.
                List<Hero> heroes = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes();
                Hero foundHero = null;
                foreach (HeroStage stage in heroStages)
                {
                    ModelSetup setup = stage.GetComponentInChildren<ModelSetup>();
                    if (setup != null)
                    {
                        stage.SetColliderDisabled(true);
                        foreach (Hero h in heroes)
                        {
                            if (h.IsUnlocked)
                            {
                                if (h.GetName().Equals(setup.name))
                                {
                                    foundHero = h;
                                    break;
                                }                            
                            }                        
                        }
                    }                
                }
                // ActivateFoundHero dereferences its argument, so at least one stage must match an
                // unlocked alive hero.
                ActivateFoundHero(foundHero);
            }
            else
            {
                // All stages get their colliders re-enabled, including those without a ModelSetup
                // that were never disabled.
                foreach (HeroStage stage in heroStages)
                {
                    stage.SetColliderDisabled(false);
                }
            }
        }

        /// <summary>
        /// Selects the hero by its id and refreshes the selection states with false. It then hides
        /// the tutorial world pointer dialog and activates followAction.
        /// </summary>
        private void ActivateFoundHero(Hero foundHero)
        {
            ObjectManagerHub.Instance.HeroManager.SelectHero(foundHero.GetID());
            heroSelection.UpdateHeroStates(false);
            this.HideDialog(DIALOG_TYPE.TUTORIAL_WORLDPOINTER);
            ObjectManagerHub.Instance.TutorialManager.AddActiveKey(followAction);
        }
	}
} // Tutorial
