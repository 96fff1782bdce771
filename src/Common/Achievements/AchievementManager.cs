using System;
using System.Collections.Generic;
using Common.EventManagement;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Achievements
{
	/// <summary>
	/// The player's achievements as the game server keeps them ("Achievement/get"); claiming a
	/// reached one pays its reward ("Achievement/claim"). Its dispatcher tells listeners (the XP
	/// meter, the tutorial, the achievement cells) when one is claimed (AchievementEvent).
	/// </summary>
	public class AchievementManager : ObjectWithDispatcher
	{
		public const string GetCommand = "Achievement/get";
		public const string ClaimCommand = "Achievement/claim";

		private Achievement[] achievements = new Achievement[0];

		public Achievement[] GetAchievements()
		{
			return achievements;
		}

		/// <summary>The achievements reached whose reward is not claimed yet.</summary>
		public List<Achievement> GetUnlockedAchievements()
		{
			return new List<Achievement>(Array.FindAll(achievements, a => a.CanClaim()));
		}

		public void RequestAchievements(Action onDone = null)
		{
			GameServer.Send(GetCommand, null, answer =>
			{
				JArray list = answer == null ? null : answer["achievements"] as JArray;
				achievements = list == null ? new Achievement[0] : list.ToObject<Achievement[]>(JSONUtil.Settings);
				if (onDone != null)
				{
					onDone();
				}
			});
		}

		/// <summary>
		/// Claims a reached achievement: the server pays its reward into the wallet, and the
		/// achievement is told claimed.
		/// </summary>
		public void Claim(Achievement achievement)
		{
			GameServer.Send(ClaimCommand, new JObject { { "id", achievement.id } }, answer =>
			{
				if (answer["error"] != null)
				{
					return;
				}
				achievement.claimed = true;
				foreach (Currency currency in achievement.reward)
				{
					ObjectManagerHub.Instance.InventoryManager.GetCurrencies().ModifyCurrency((int)currency.id, currency.amount);
				}
				RaiseEvent(new AchievementEvent(ACHIEVEMENT_EVENT_TYPE.ACHIEVEMENT_CLAIMED));
			});
		}

		/// <summary>
		/// Opens the achievements screen.
		/// </summary>
		public void ShowAchievements()
		{
			ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.ACHIEVEMENT_DIALOG, null);
		}
	}
}
