using System.Collections.Generic;
using UnityEngine;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;

namespace Village.TimedChests
{
	/// <summary>
	/// A timed chest of the player: its time left until it can be opened, its price and its
	/// rewards. Opening it asks the game server (timedchest/open), which rolls the rewards and
	/// starts the time again; the rewards received reach the player when they are collected.
	/// </summary>
	public class TimedChestInstance : CreateableFromMaterial
	{
		private readonly TimedChestBlueprint blueprint;

		/// <summary>The unscaled time at which the chest can be opened.</summary>
		private float availableAt;

		private List<TimedChestReward> received = new List<TimedChestReward>();

		public TimedChestInstance(TimedChestBlueprint blueprint, int timeLeft)
		{
			this.blueprint = blueprint;
			id = blueprint.id;
			idString = blueprint.idString;
			SetTimeLeft(timeLeft);
			if (blueprint.premium)
				materials.currencies.Add(new Currency(CURRENCY_IDs.SKULLS, blueprint.price));
		}

		public bool IsPremium()
		{
			return blueprint.premium;
		}

		public string GetName()
		{
			return LocaUtil.GetText(idString);
		}

		public string GetDescription()
		{
			return LocaUtil.GetText(idString + LocaUtil.DescSuffix);
		}

		public int GetTimeLeft()
		{
			return Mathf.Max(0, Mathf.CeilToInt(availableAt - Time.unscaledTime));
		}

		private void SetTimeLeft(int seconds)
		{
			availableAt = Time.unscaledTime + seconds;
		}

		/// <summary>The price in skulls; the free chest's is 0.</summary>
		public int GetPrice()
		{
			return blueprint.premium ? blueprint.price : 0;
		}

		public List<GenericLoot> GetRewards()
		{
			return ToLoot(blueprint.rewards);
		}

		public List<GenericLoot> GetPathRewards()
		{
			return ToLoot(blueprint.pathRewards);
		}

		/// <summary>The rewards of the last opening, until they are collected.</summary>
		public List<GenericLoot> GetReceivedRewards()
		{
			return ToLoot(received);
		}

		public void Unlock(CreateFinished onFinished, CreateUtil.CreationStarted onStarted, GameObject source)
		{
			CreateUtil.Create(this, onFinished, onStarted, source);
		}

		/// <summary>
		/// The received rewards reach the backpack and the wallet.
		/// </summary>
		public void CollectRewards()
		{
			InventoryManager inventory = ObjectManagerHub.Instance.InventoryManager;
			foreach (TimedChestReward reward in received)
			{
				if (reward.itemId >= 0)
					inventory.GetInventory().AddByCategoryAndUpdateCount(reward.itemId, reward.amount, false);
				else
					inventory.GetCurrencies().ModifyCurrency((int)reward.currency, reward.amount);
			}
			received = new List<TimedChestReward>();
		}

		public override bool CanUpgrade()
		{
			return GetTimeLeft() == 0 && ObjectManagerHub.Instance.InventoryManager.GetCurrencies().HasAmount(CURRENCY_IDs.SKULLS, GetPrice());
		}

		public override void SendUpgradeRequest()
		{
			GameServer.Send("timedchest/open", new JObject { { "id", id } }, ServerMatrixResponseParser);
		}

		public override bool TryParseResponse(JObject data)
		{
			if (data == null || data["rewards"] == null)
				return false;
			received = data["rewards"].ToObject<List<TimedChestReward>>();
			SetTimeLeft(data.Value<int>("timeLeft"));
			return true;
		}

		public override void Execute()
		{
			ObjectManagerHub.Instance.InventoryManager.PayMaterials(this);
			ObjectManagerHub.Instance.TimedChestManager.OnChestOpened(this);
			base.Execute();
		}

		private static List<GenericLoot> ToLoot(List<TimedChestReward> rewards)
		{
			List<GenericLoot> loot = new List<GenericLoot>();
			foreach (TimedChestReward reward in rewards)
			{
				GenericLoot entry = ToLoot(reward);
				entry.chance = reward.chance;
				loot.Add(entry);
			}
			return loot;
		}

		private static GenericLoot ToLoot(TimedChestReward reward)
		{
			if (reward.itemId >= 0)
				return new GenericLoot((Common.Item.Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(reward.itemId), reward.amount);
			return new GenericLoot(reward.currency.ToString().ToLower(), CurrencyUtil.GetCurrencyKey(reward.currency), reward.amount);
		}
	}
}
