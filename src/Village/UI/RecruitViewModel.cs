/*
 * Runs the hero recruiting dialog on top of the hero manager's drafting object. It shows the
 * drafted hero with its attributes and traits, plus the reroll cost. Recruit confirms the draft,
 * fires onHeroDelivered if set, and closes the dialog. Reroll asks drafting to create a new hero,
 * and OnRerolled refreshes the view when that finishes.
 */
using System.Collections.Generic;
using Common.EventManagement;
using Common.Hero;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Common.UI.Dialogs;
using Common.UI.Manager;
using UnityEngine;
using Common.UI;
using Tutorial;
using Common.UI.Elements;
using Helpers;

namespace Village.UI {

	public class RecruitViewModel : ViewModel, UIManagement.IHistory {
		
		public delegate void HeroDeliveredEvent();

		public HeroDisplay heroDisplay;
		public List<AttributeData> attributes;
		public List<Common.UI.Dialogs.HeroTraitRef> traitRefs;
		public UIButton recruit;
		public UIButton reroll;
		public HeroDeliveredEvent onHeroDelivered;

		/// <summary>
		/// Effect types handed to AttributeUtil.GetDisplayableHeroAttributeList when filling the
		/// attribute slots; static, so shared by all instances.
		/// </summary>
		private static List<ITEM_EFFECT_TYPE> displayAttributes = new List<ITEM_EFFECT_TYPE> {
			ITEM_EFFECT_TYPE.STRENGTH, ITEM_EFFECT_TYPE.INTELLECT, ITEM_EFFECT_TYPE.DEXTERITY
		};

		/// <summary>
		/// Empty body, so a history back does nothing; within this class the dialog closes only in
		/// DeliverHero.
		/// </summary>
		void UIManagement.IHistory.OnHistoryBack() {
			 
		}

		public override void InitViewModel() {
			EventDelegate.Add(recruit.onClick, DeliverHero);
			EventDelegate.Add( reroll.onClick, Reroll);
			UpdateState();
						
			TutorialValues trackValues = ObjectManagerHub.Instance.TutorialManager.pTutorialValues;
			int introTutorial = trackValues.GetValue(TutorialValue.IntroTutorial);
			int recruitTutorial = trackValues.GetValue(TutorialValue.RecruitTutorial);
			 
			// Tutorial
			if (introTutorial >= 20) {
				// RecruitTutorial is set to 1 right after triggering, whatever Trigger returns, so
				// the hint shows only while the value is still 0 and the intro value is at least
				// 20.
				if (recruitTutorial == 0) {
					bool success = TutorialInfoUI.Trigger(StringTable.GetString2(120950), this.gameObject);
					trackValues.SetValue(TutorialValue.RecruitTutorial, 1, true, false);
				}
			}
		}

		private void UpdateState() {
			UpdatePrice();
			SetHero( ObjectManagerHub.Instance.HeroManager.GetDrafting().GetHero() );
		}

		/// <summary>
		/// Slots are filled by index in enumeration order, so attributes and traitRefs need at
		/// least as many entries as the utilities return; slots past that count keep their previous
		/// data.
		/// </summary>
		private void SetHero(Hero hero) {
			heroDisplay.SetHero(hero);
			int counter = 0;
		
			foreach( KeyValuePair<string,FormattedAttributeBase> pair in AttributeUtil.GetDisplayableHeroAttributeList(hero, false, false, displayAttributes) ) {
				attributes[counter].SetData( pair.Value );
				counter++;
			}

			counter = 0;
			foreach(KeyValuePair<string, HeroTraitAttribute> pair in AttributeUtil.GetTraitAttributes( hero ) ) {
				traitRefs[counter].SetData( pair.Value );
				counter++;
			}
		}

		private void DeliverHero() {
			ObjectManagerHub.Instance.HeroManager.GetDrafting().ConfirmDraft();

			if(onHeroDelivered != null)
				onHeroDelivered();

			UIExtension.CloseDialogForObject(this, string.Empty);
		}

		private void Reroll() {
			ObjectManagerHub.Instance.HeroManager.GetDrafting().StartCreate(new CreateFinished(OnRerolled), gameObject);
		}
		
		private void OnRerolled(bool success) {
			UpdateState();
		}

		private void UpdatePrice() {
			// Only the first currency of the drafting material cost is shown on the reroll button.
			UIUtil.ShowCost( reroll.gameObject, ObjectManagerHub.Instance.HeroManager.GetDrafting().GetMaterialCost().currencies[0]);
		}
	}
}
