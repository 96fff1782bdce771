using Common.Achievements;
using Common.EventManagement;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// One achievement of an achievement list: its name, progress and the claim button, shown
	/// while its reward can be claimed. Registered, it follows the achievements' events.
	/// </summary>
	public class SideMenuAchievementRef : MonoBehaviour
	{
		public UILabel achievementName;

		public UILabel progress;

		public UIButton claimButton;

		private Achievement achievement;

		public void SetData(Achievement data)
		{
			achievement = data;
			achievementName.text = achievement.GetLocalizedName();
			progress.text = achievement.objective.GetProgressText();
			claimButton.gameObject.SetActive(ReadyToClaim());
		}

		public bool ReadyToClaim()
		{
			return achievement.CanClaim();
		}

		/// <summary>The claim button.</summary>
		public void Claim()
		{
			ObjectManagerHub.Instance.AchievementManager.Claim(achievement);
		}

		public void Register()
		{
			ObjectManagerHub.Instance.AchievementManager.Dispatcher.AddListener<AchievementEvent>(OnAchievement);
		}

		public void UnRegister()
		{
			ObjectManagerHub.Instance.AchievementManager.Dispatcher.RemoveListener<AchievementEvent>(OnAchievement);
		}

		private void OnAchievement(AchievementEvent e)
		{
			SetData(achievement);
		}
	}
}
