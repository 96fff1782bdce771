using System.Collections.Generic;
using Common.EventManagement;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;

namespace Village.TimedChests
{
	/// <summary>
	/// The player's timed chests, as the game server tells them after the login (timedchest/get:
	/// each chest's id and time left). Its dispatcher, and the game's, tell when one was opened.
	/// </summary>
	public class TimedChestManager : ObjectWithDispatcher
	{
		private readonly List<TimedChestInstance> chests = new List<TimedChestInstance>();

		public void SetChests(JObject answer)
		{
			chests.Clear();
			foreach (JToken chest in answer["chests"])
			{
				TimedChestBlueprint blueprint = (TimedChestBlueprint)ObjectManagerHub.Instance.Static.TimedChestInfo.GetBlueprint(chest.Value<int>("id"));
				chests.Add(new TimedChestInstance(blueprint, chest.Value<int>("timeLeft")));
			}
			RaiseEvent(new TimedChestEvent(TimedChestEventType.Update));
		}

		/// <summary>The premium chest, or the free one; null before the server told them.</summary>
		public TimedChestInstance GetChest(bool premium)
		{
			return chests.Find(chest => chest.IsPremium() == premium);
		}

		/// <summary>Whether a chest can be opened now.</summary>
		public bool IsActiveChestAvailable()
		{
			return chests.Exists(chest => chest.GetTimeLeft() == 0);
		}

		public void OnChestOpened(TimedChestInstance chest)
		{
			RaiseEvent(new TimedChestEvent(TimedChestEventType.Opened));
			Events.Instance.Dispatch(new TimedChestEvent(TimedChestEventType.Opened));
		}
	}
}
