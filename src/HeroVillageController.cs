/*
 * Shows the active hero's name, level and class sprite and keeps them current. InitViewModel wires
 * the close and overview buttons, subscribes OnHeroChanged to HeroChangedEvent and refreshes once.
 * OnEnable refreshes again, and OnDestroy removes the listener. Every refresh goes through
 * OnHeroChanged, which defers the actual update through Invoker.
 */
using Common.EventManagement;
using Common.ObjectManager;
using UIManagement;
using Common.Util;
using Common.UI.Manager;
using Common.UI;
using UnityEngine;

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
		OnHeroChanged(null);
	}
	
	public void OnEnable() {		 
		OnHeroChanged(null);
	}
	
	/// <summary>
	/// The event argument is never read, so callers pass null; UpdateButtonStates is queued through
	/// Invoker with a 0.001 delay instead of running in the same call.
	/// </summary>
	private void OnHeroChanged(HeroChangedEvent e = null) {
		Invoker.Invoke(new System.Action(
			delegate() {
				UpdateButtonStates();
			}), 0.001f);
	}

	private void UpdateButtonStates() {
		UIUtil.SetButtonState(overviewButton, ObjectManagerHub.Instance.HeroManager.GetActiveHero() == null ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal);
		var village = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
		heroName.text = village.GetName();
		// Level goes through TextUtil.FormatAmountLabel, and the class is shown by setting the
		// sprite name to the string HeroUtil.GetClassName returns.
		heroLevel.text = TextUtil.FormatAmountLabel(village.GetLevel());
		heroClass.spriteName = HeroUtil.GetClassName(village.GetClass());
	}

	public void OnHistoryBack() {
		UIExtension.CloseDialogForObject(this, string.Empty);
	}

	private void OpenHeroOverview() {
		var dlg = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.HERO_OVERVIEW_DIALOG, gameObject, true, string.Empty, false);
	}

	void OnDestroy() {
		Events.Instance.RemoveListener<HeroChangedEvent>(new Events.EventDelegate<HeroChangedEvent>(this.OnHeroChanged));
	}
}
