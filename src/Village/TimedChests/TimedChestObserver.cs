using System;
using Common.EventManagement;
using Common.ObjectManager;

namespace Village.TimedChests
{
	/// <summary>
	/// Follows the player's free or premium chest for a display: the time left each second
	/// (Update), and the chest again when the timed chest manager tells of a change.
	/// </summary>
	public class TimedChestObserver
	{
		public readonly bool premium;

		public TimedChestInstance chest;

		public event Action<int> OnTimeUpdated;
		public event Action<TimedChestInstance> OnChestReceived;
		public event Action OnUpdatedData;

		private int timeLeft = -1;

		public TimedChestObserver(bool premium)
		{
			this.premium = premium;
			chest = ObjectManagerHub.Instance.TimedChestManager.GetChest(premium);
			ObjectManagerHub.Instance.TimedChestManager.Dispatcher.AddListener<TimedChestEvent>(OnChestEvent);
		}

		/// <summary>Tells the time left when it changed.</summary>
		public void Update()
		{
			int time = chest == null ? 0 : chest.GetTimeLeft();
			if (time != timeLeft)
			{
				timeLeft = time;
				if (OnTimeUpdated != null)
					OnTimeUpdated(time);
			}
		}

		public void Dispose()
		{
			ObjectManagerHub.Instance.TimedChestManager.Dispatcher.RemoveListener<TimedChestEvent>(OnChestEvent);
		}

		private void OnChestEvent(TimedChestEvent e)
		{
			chest = ObjectManagerHub.Instance.TimedChestManager.GetChest(premium);
			if (OnChestReceived != null)
				OnChestReceived(chest);
			if (OnUpdatedData != null)
				OnUpdatedData();
			Update();
		}
	}
}
