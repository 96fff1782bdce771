/*
 * Displays a partner's hero name, level and player name. SetData stores the PartnerData and
 * immediately writes it to the three labels, inserting the level into the localized format string
 * from StringTable.GetString2.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.Util;
using Server;
using Common;
using Village.Util;
using Common.UI;
using Common.UI.Manager;
using Helpers;

namespace Village.UI.TrainingUI {
	public class PartnerRef : MonoBehaviour {
		
		public UILabel heroName;		
		public UILabel heroLevel;
		public UILabel heroUserName;

		private PartnerData data;

		public void SetData(PartnerData data) { 
			this.data = data;
			UpdateData();
		}

		public PartnerData GetData() {
			return data;
		}

		private void UpdateData() {
			heroName.text = data.heroData.name;
			heroLevel.text = string.Format(StringTable.GetString2(121018), new object[] { data.heroData.level });
			heroUserName.text = data.playerName;
		}
	}
}
