#region Namespaces

using System.Collections.Generic;
using UnityEngine;

using Common.EventManagement;
using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Tutorial;
using Village.Buildings;
using Game.Audio;

#endregion


namespace Village
{
	/// <summary>
	/// Handles the creation, selection and deselection of heroes, as wells as displays effects.
	/// </summary>
	public class HeroSelection : MonoBehaviour
	{
		#region Serializable Properties
		/// <summary>
		/// Pairs a hero class with the stage that shows heroes of that class; it is filled in the
		/// inspector.
		/// </summary>
		[System.Serializable]
		public struct StageMapping
		{
			public Class heroClass;
			public HeroStage stage;
		}
		
		#region Editable Variables
		public List<StageMapping> stageMapping;
		public HeroStage[] stages;						// The stages the heroes stand on.
		public GameObject heromodel;					// The hero model to be instantiated for each player hero
		#endregion
		

		#endregion
		
		#region private properties
		/// <summary>
		/// Built once in Awake from stageMapping, so each class has at most one stage.
		/// </summary>
		private Dictionary<Class, HeroStage> heroClassToHeroStageMap = new Dictionary<Class, HeroStage>();
		private Dictionary<Class, Hero> heroClassToHeroMap = new Dictionary<Class, Hero>();		

		#endregion

		
		/// <summary>
		/// Only the first instance is kept. RespawnHeroModels acts on this instance and no other.
		/// </summary>
		private static HeroSelection me = null;		// Singleton instance of thsi class
		
		private void Awake()
		{
			//set up heroClass to heroStage map
			foreach (StageMapping stageMapping in stageMapping)
			{
				// If the same class is listed twice, the later entry replaces the earlier one.
				heroClassToHeroStageMap[stageMapping.heroClass] = stageMapping.stage;
			}
		}

		void Start()
		{
			ObjectManagerHub.Instance.HeroManager.EnsureActiveHero();
            
			SpawnHeroes();
            
			// SINGLETON INSTANCE ASSIGNMENT
			if (me == null)
			{
				me = this;
			}
			else
			{
				Common.Util.Logger.LogError("Hero Room already exists, abandoning assignment of current instance.", LoggerCategory.NO_CATEGORY);
			}
			// Subscribed after the first spawn. OnDestroy removes each of these handlers, plus the
			// recruit dialog listener.
			UICamera.onClick += OnClick;
			Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
			Events.Instance.AddListener<AttributeChangedEvent>(OnAttributeChanged);
			ObjectManagerHub.Instance.BuildingManager.Dispatcher.AddListener<BuildingComponentEvent<Keep>>(OnKeepUpgraded);
			CheckForHeroDraft();
		}
		
		/// <summary>
		/// Shows the recruit dialog only when drafting has heroes and either the tutorial allows it
		/// or tutorialForce is set. With no drafting heroes, the tutorial is told the draft is
		/// complete.
		/// </summary>
		public void CheckForHeroDraft(bool tutorialForce = false)
		{
			if (ObjectManagerHub.Instance.HeroManager.GetDrafting().HasHero())
			{
				if( (TutorialVillageControl.HasTutorialDraftProgress()) || tutorialForce )
				{
					if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
					{
						// While the preloader is up, the dialog waits. OnShowRecruitUI re-checks
						// on every DialogEvent and removes itself once the preloader is gone.
						ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnShowRecruitUI);
					}
					else
					{
						OnShowRecruitUI();
					}
				}
			}
			else
			{
				TutorialVillageControl.OnHeroDraftComplete();
			}
		}

		/// <summary>
		/// The alive-hero list is refreshed even when no instance exists. Models are rebuilt only
		/// when one does.
		/// </summary>
		public static void RespawnHeroModels()
		{
			ObjectManagerHub.Instance.HeroManager.UpdateAliveHeroes();
			if(me!=null)
			{
				me.SpawnHeroes();
			}
		}

		/// <summary>
		/// Populates <see cref="HeroStage"/> instance, with <see cref="Hero"/> instances.
		/// </summary>
		private void SpawnHeroes()
		{	
			// Clear the dictionary and put all the current YOU heroes in it
			heroClassToHeroMap.Clear();
			foreach (Hero hero in ObjectManagerHub.Instance.HeroManager.GetAliveHeroes())
			{
				// If two alive heroes share a class, the later one takes the stage.
				heroClassToHeroMap[hero.GetClass()] = hero;
			}
			
			// Get all the hero stage instances, assign a hero to it if there is a discovered hero for that class, else spawn, and assign the mystery hero model
			foreach (KeyValuePair<Class, HeroStage> kvp in heroClassToHeroStageMap)
			{
				if (heroClassToHeroMap.ContainsKey(kvp.Key))
				{
					kvp.Value.SetHero(heroClassToHeroMap[kvp.Key], heromodel);
				}
				else
				{
					// A class with no alive hero gets a null hero, which destroys any old model
					// and leaves the stage empty.
					kvp.Value.SetHero(null, heromodel);
				}
			}

			// If there is any heroes in the YOU array then set the current hero, this covers the case of someone having no heroes at all but has just completed profile so javascript
			// dialog does not exist and would never set the current hero
			if(heroClassToHeroMap.Count > 0)
			{
                // The saved hero is restored only if it still exists and is not dead.
                if(PlayerPrefsUtil.HasKey(TutorialVillageControl.PLAYERPREFS_CURRENT_HERO))
                {
                    int lastPlayerPrefHero = PlayerPrefsUtil.GetInt(TutorialVillageControl.PLAYERPREFS_CURRENT_HERO, 0);  // What was the last viewed in a previous session
                    Hero lastViewedHero = ObjectManagerHub.Instance.HeroManager.FindHeroById(lastPlayerPrefHero);
                    if(lastViewedHero != null)
                    {
                        if(!lastViewedHero.IsDead())
						{
                            ObjectManagerHub.Instance.HeroManager.SelectHero(lastPlayerPrefHero);
						}
                    }
                }

                // Fallback selects the hero on the first stage in the stages array.
                if(ObjectManagerHub.Instance.HeroManager.GetActiveHero() == null)
                {
					ObjectManagerHub.Instance.HeroManager.SelectHero(stages[0].GetId());
                }
			}
			
			// Passing true keeps the selection sound from playing during spawning.
			UpdateHeroStates(true);
		}
		

		/// <summary>
		/// Fired when a <see cref="HeroStage"/> is clicked/tapped. Set selected hero
		/// and change all stage states.
		/// </summary>
		/// <param name="go">the clicked stage</param>
		private void OnClick(GameObject go)
		{
			// GameObject matching..
			for (int i = 0; i < stages.Length; i++)
			{
				// A click that hits no hero model clears every speech bubble.
				if (stages[i].heroGO == go) 
				{
					HeroManager heroMan = ObjectManagerHub.Instance.HeroManager;
					int heroId = stages[i].GetId();
					heroMan.SelectHero(heroId);
					stages[i].Talk();
				}
				else 
				{
					stages[i].ClearSpeechBubble();
				}
			}
		}

		/// <summary>
		/// Update heroes current states.
		/// </summary>
		public void UpdateHeroStates(bool initializing = false)
		{
			for (int i = 0; i < stages.Length; i++)
			{
				// Stages without a hero are always set to Unselected. Any stage with a hero needs
				// an active hero, because GetId is called on it.
				if (stages[i].hero != null)
				{
					int heroId = stages[i].hero.GetID();
					HeroManager heroMan = ObjectManagerHub.Instance.HeroManager;
					Hero h = heroMan.GetActiveHero();
					int selectedHeroId = h.GetID();
					if (heroId == selectedHeroId)
					{
						// Stage i is the selected one.
						stages[i].SetState(HeroStage.HeroStageState.Selected, initializing);
						continue;
					}
				}
				stages[i].SetState(HeroStage.HeroStageState.Unselected, initializing);
			}
		}

		/// <summary>
		/// Activate all hero stages and heroes.
		/// </summary>
		public void ActivateHeroes()
		{
			foreach (HeroStage heroStage in heroClassToHeroStageMap.Values)
			{
				// Goes through the mapped stages, not the stages array. Only the active hero's
				// stage sets the voice and talks, but every stage gets its collider enabled.
				if (ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetID() == heroStage.GetId())
				{
					// This is a selected stage.
					HeroManager manager = ObjectManagerHub.Instance.HeroManager;
					Hero hero = manager.GetActiveHero();
					ObjectManagerHub.Instance.SFXM.ApplyHeroCurrentVoice(hero.GetGender(), hero.GetVoice(), false);
					heroStage.Talk();
				}
				heroStage.ActivateCollider(true);
			}
		}
		
		/// <summary>
		/// Deactivate all hero stages and heroes.
		/// </summary>
		public void DeactivateHeroes()
		{
			for (int i = 0; i < stages.Length; i++)
			{
				stages[i].ClearSpeechBubble();
				stages[i].ActivateCollider(false);
			}
		}
		
		#region EventsSystem
		private void OnHeroChanged(HeroChangedEvent heroChangedEvent)
		{
			UpdateHeroStates();
		}
		
		public void OnAttributeChanged(AttributeChangedEvent e)
		{
			for (int i = 0; i < stages.Length; i++)
			{
				if (stages[i].hero != null)
				{
					int heroId = stages[i].hero.GetID();
					HeroManager heroMan = ObjectManagerHub.Instance.HeroManager;
					Hero h = heroMan.GetActiveHero();
					int selectedHeroId = h.GetID();
					// Only the selected stage refreshes its data when an attribute changes.
					if (heroId == selectedHeroId)
					{
						// Stage i is the selected one.
						stages[i].UpdateData();		// Update stage
					}
				}
			}
		}

		private void OnKeepUpgraded(BuildingComponentEvent<Keep> e)
		{
			// A keep upgrade rebuilds every hero model.
			RespawnHeroModels();
		}

		private void ShowHeroDraft()
		{
			if (ObjectManagerHub.Instance.HeroManager.GetDrafting().HasHero())
			{
				GameObject go = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.RECRUIT_UI, null, true, string.Empty, false);
			}
		}
		
		/// <summary>
		/// The optional parameter lets this method be called directly and also be used as a
		/// DialogEvent listener.
		/// </summary>
		private void OnShowRecruitUI(DialogEvent e = null)
		{
			if (!ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
			{
				ShowHeroDraft();
				ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnShowRecruitUI);
			}
		}

		/// <summary>
		/// When destryoed we need to un register from various events.
		/// </summary>
		private void OnDestroy()
		{
			UICamera.onClick -= OnClick;
			// Refreshes the alive-hero list as the screen goes away.
			ObjectManagerHub.Instance.HeroManager.UpdateAliveHeroes();
			Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
			Events.Instance.RemoveListener<AttributeChangedEvent>(OnAttributeChanged);	
			ObjectManagerHub.Instance.BuildingManager.Dispatcher.RemoveListener<BuildingComponentEvent<Keep>>(OnKeepUpgraded);
			ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnShowRecruitUI);
		}
		                      
		#endregion
	}
}
