using System;
using System.Collections.Generic;
using Blueprint.Factory;
using Common.Item;

namespace Village.TimedChests
{
	/// <summary>
	/// A timed chest of the table (Static.TimedChestInfo): it can be opened again the duration
	/// (seconds) after it was last opened, the premium one for its price in skulls. Opening it
	/// gives each of its rewards by its chance, and each reward of its path.
	/// </summary>
	[Serializable]
	public class TimedChestBlueprint : BlueprintBase
	{
		public bool premium;
		public int duration;
		public int price;
		public List<TimedChestReward> rewards = new List<TimedChestReward>();
		public List<TimedChestReward> pathRewards = new List<TimedChestReward>();
	}

	/// <summary>
	/// An item (itemId) or, without one, an amount of a currency.
	/// </summary>
	[Serializable]
	public class TimedChestReward
	{
		public int itemId = -1;
		public CURRENCY_IDs currency;
		public int amount;
		public float chance = 1f;
	}
}
