using UnityEngine;
using Common.Util;

namespace Village.TimedChests
{
	/// <summary>
	/// A chest of the timed chest screen's overview: its name and the time until it can be
	/// opened; its reward button shows what it holds.
	/// </summary>
	public class TimedChestDisplay : MonoBehaviour
	{
		public bool premium;
		public UILabel nameLabel;
		public UILabel timeLabel;
		public UIButton rewardButton;

		public TimedChestObserver chestObserver;

		private void Awake()
		{
			chestObserver = new TimedChestObserver(premium);
			chestObserver.OnTimeUpdated += time => TimedChestHelper.SetTime(timeLabel, time);
			chestObserver.OnUpdatedData += ShowName;
			ShowName();
		}

		private void Update()
		{
			chestObserver.Update();
		}

		public TimedChestInstance GetChest()
		{
			return chestObserver.chest;
		}

		private void ShowName()
		{
			nameLabel.text = GetChest() == null ? string.Empty : GetChest().GetName();
		}

		private void OnDestroy()
		{
			chestObserver.Dispose();
		}
	}
}
