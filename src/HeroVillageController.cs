using Common.EventManagement;
using Common.ObjectManager;
using UIManagement;
using Common.Util;
using Common.UI.Manager;
using Common.UI;
using UnityEngine;

/// <summary>
/// Shows one trait as either active or inactive, with its description for the given hero level.
/// </summary>
public class HeroTraitRef : MonoBehaviour {
	public GameObject activeGO;
	public GameObject inactiveGO;
	public UILabel skillDescription;

	private int traitId;
	private int heroLevel;
	private bool activeTrait;

	public void SetData(int heroLevel, int traitId, bool activeTrait) {
		this.traitId = traitId;
		this.heroLevel = heroLevel;
		this.activeTrait = activeTrait;
		UpdateData();
	}

	public int GetTraitId() {
		return traitId;
	}
	private void UpdateData() {
		// Unity overloads == so that this is true once the object is destroyed. This guards
		// SetData calls that arrive after destruction.
		if(this == null)
			return;

		// Exactly one of the two objects is visible at a time.
		activeGO.SetActive(activeTrait);
		inactiveGO.SetActive(!activeTrait);

		skillDescription.text = TraitUtil.DescriptionForHeroTrait(heroLevel, traitId);
	}
	
	public bool HasActiveTrait() {
		return activeTrait;
	}
}


public class HeroVillageController : ViewModel, IHistory {
	
	public UILabel heroName;
	public UILabel heroLevel;
	public UISprite heroClass;
	public UIButton overviewButton;		
	public UIButton closeButton;

	public override void InitViewModel() {
		EventDelegate.Add(closeButton.onClick, OnHistoryBack);
		EventDelegate.Add(overviewButton.onClick, OpenHeroOverview);

		Events.Instance.AddListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>( this.OnHeroChanged ));
		// The first refresh runs right away. OnEnable repeats it so the labels match the current
		// hero each time the panel is shown again.
		OnHeroChanged(null);
	}
	
	public void OnEnable() {		 
		OnHeroChanged(null);
	}
	
	private void OnHeroChanged(HeroChangedEvent e = null) {
		// Each call schedules a separate refresh through Invoker after 0.001 seconds instead of
		// updating directly.
		Invoker.Invoke(new System.Action(
			delegate() {
				UpdateButtonStates();
			}), 0.001f);
	}

	private void UpdateButtonStates() {
		// The overview button is disabled whenever the hero lookup returns null.
		UIUtil.SetButtonState(overviewButton, ObjectManagerHub.Instance.get_c8afe059ad86aa97e263da8f3b7f9d6fb().c130b0ff08fa779856ff65ab8b79ee94c() == null ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
		var village = ObjectManagerHub.Instance.get_c8afe059ad86aa97e263da8f3b7f9d6fb().c130b0ff08fa779856ff65ab8b79ee94c();
		heroName.text = village.cdd88007e168f0fb9f4ea73ad4a26d0e1();
		heroLevel.text = TextUtil.FormatAmountLabel(village.ca10aa3cf343e8b9c219ca28863665e4a().cf84bddbef6060c54bfec076c31b11f70());
		heroClass.spriteName = HeroUtil.GetClassName(village.cb345c11169b85c5f4eba54deee96aefd());
	}

	public void OnHistoryBack() {
		UIExtension.OpenDialogForObject(this, string.Empty);
	}

	private void OpenHeroOverview() {
		var dlg = ObjectManagerHub.Instance.get_cb1aae0b3a14a86ab9f42c30c214dfbcf().c76368efd0a472660d503b08d0c1f7462(DIALOG_TYPE.HERO_OVERVIEW_DIALOG, gameObject, true, string.Empty, false);
	}

	void OnDestroy() {
		// Unsubscribing with a new delegate matches the subscription because delegate equality
		// compares target and method.
		Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
	}
}
