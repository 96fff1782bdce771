/*
 * Shows a newly acquired hero in a dialog. AquiredHeroDataContainer holds an AquiredHeroData,
 * which pairs a hero with a header text. In InitViewModel, AquireHeroViewModel reads that data
 * back through IData<AquiredHeroData> to fill the hero display and the localized header. Clicking
 * tapToContinue closes the dialog.
 */
using Common.EventManagement;
using Common.Hero;
using Common.Material;
using UnityEngine;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using UIManagement;

namespace Village.UI {
	public class AquireHeroViewModel : ViewModel, IHistory {
		public UILabel header;
		public HeroDisplay heroDisplay;
		public UIButton tapToContinue;

		public AquireHeroViewModel() {
		}

		public override void InitViewModel() {
			IData<AquiredHeroData> heroData = this.GetInterface<IData<AquiredHeroData>>();
			// The hero is wrapped in a SilentHero before display; the header string is passed
			// through LocaUtil.GetText.
			this.heroDisplay.SetHero(new SilentHero(heroData.GetData().Hero));
			this.header.text = LocaUtil.GetText(heroData.GetData().HeaderText);

			EventDelegate.Add(this.tapToContinue.onClick, OnHistoryBack);
		}

		public void OnHistoryBack() {
			UIExtension.CloseDialogForObject(this, string.Empty);
		}
	}

	/// <summary>
	/// GetData returns the field as it stands, so SetData must run before the view model's
	/// InitViewModel reads it.
	/// </summary>
	public class AquiredHeroDataContainer : MonoBehaviour, IData<AquiredHeroData> {
		AquiredHeroData data;

		public void SetData(AquiredHeroData data) {
			this.data = data;
		}

		public AquiredHeroData GetData() {
			return data;
		}
	}

	public class AquiredHeroData {
		
		public HeroData Hero;
		public string HeaderText; // header action

		public AquiredHeroData(HeroData data, string action) {
			Hero = data;
			HeaderText = action;
		}
	}
}
