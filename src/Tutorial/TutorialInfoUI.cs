using System;
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// The tutorial's info popup (TUTORIAL_INFO). Each info, named by its trigger (a loca key), is
	/// shown once per player: the trigger is remembered in the player's prefs.
	/// </summary>
	public class TutorialInfoUI : MonoBehaviour
	{
		/// <summary>
		/// The model the popup shows for one info.
		/// </summary>
		[Serializable]
		public class InfoMapping
		{
			public string locaKey;
			public GameObject model;
		}

		public UILabel titleLabel;
		public UILabel textLabel;
		public InfoMapping[] infoMapping;

		private static string GetKey(string triggerName)
		{
			return "TutorialInfo_" + triggerName;
		}

		public static bool WasTriggeredBefore(string triggerName)
		{
			return PlayerPrefsUtil.GetBool(GetKey(triggerName), false);
		}

		/// <summary>
		/// Opens the popup for the trigger, unless it was shown before; says whether it opened.
		/// </summary>
		public static bool Trigger(string triggerName, GameObject parent)
		{
			if (WasTriggeredBefore(triggerName))
			{
				return false;
			}
			PlayerPrefsUtil.SetBool(GetKey(triggerName), true);
			GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.TUTORIAL_INFO, parent);
			dialog.GetComponent<TutorialInfoUI>().UpdateDisplay(triggerName);
			return true;
		}

		/// <summary>
		/// The title is the key's text, the body the text of the key plus the text suffix; of the
		/// mapped models only the info's own shows.
		/// </summary>
		private void UpdateDisplay(string locaKey)
		{
			titleLabel.text = LocaUtil.GetText(locaKey);
			textLabel.text = LocaUtil.GetText(locaKey + LocaUtil.TextSuffix);
			foreach (InfoMapping mapping in infoMapping)
			{
				mapping.model.SetActive(mapping.locaKey.Equals(locaKey));
			}
		}
	}
}
