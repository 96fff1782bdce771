using System.Collections.Generic;
using CURRENCY_IDs = Common.Item.CURRENCY_IDs;
using Common.Material;
using Common.Util;
using Game.Gameplay;
using UnityEngine;

namespace Game.Loot
{
	/// <summary>
	/// The loot one dropper is about to hand out, put together piece by piece.
	/// </summary>
	public class LootReceiver : Base
	{
		public void Add(Currency currency)
		{
			AddCurrency(currency);
		}

		public void Add(Item item)
		{
			AddItem(item);
		}

		public void Add(Cubelet cubelet)
		{
			AddCubelet(cubelet);
		}

		/// <summary>
		/// The receiver holding more pieces of loot is served first (LootUtil.SortReceivers).
		/// </summary>
		public int GetSortPriority()
		{
			return items.Count + currencies.Count + cubelets.Count + uniqueIds.Count + costumes.Count;
		}

		/// <summary>
		/// Drops the loot at the target as pickups (currencies, items, cubelets, unique items),
		/// each flying out to a spot beside it; each pickup goes into spawned when one is given.
		/// </summary>
		public void Spawn(Transform target, List<Pickup> spawned)
		{
			foreach (Currency currency in currencies)
			{
				CurrencyPickup pickup = Drop<CurrencyPickup>(currency.id == CURRENCY_IDs.GOLD ? "Warmup/GoldPickup" : "Warmup/SoulsPickup", target, spawned);
				if (pickup != null)
					pickup.SetAmount(currency.amount);
			}
			foreach (Common.Material.Item item in items)
			{
				ItemPickup pickup = Drop<ItemPickup>("Item/ItemPickup", target, spawned);
				if (pickup != null)
					pickup.SetItem(item.id, item.amount);
			}
			foreach (Cubelet cubelet in cubelets)
			{
				CubeletPickup pickup = Drop<CubeletPickup>("Cubelet/CubeletPickup", target, spawned);
				if (pickup != null)
					pickup.SetCubelet(cubelet.id, cubelet.tier, cubelet.amount);
			}
			foreach (string guid in uniqueIds)
			{
				UniqueItemPickup pickup = Drop<UniqueItemPickup>("Item/UniqueItemPickup", target, spawned);
				if (pickup != null)
					pickup.SetItem(guid);
			}
		}

		private static T Drop<T>(string prefab, Transform target, List<Pickup> spawned) where T : Pickup
		{
			GameObject go = (GameObject)Object.Instantiate(ResourceUtil.Load<GameObject>(prefab, false), target.position, Quaternion.identity);
			T pickup = go.GetComponent<T>();
			if (pickup == null)
			{
				Object.Destroy(go);
				return null;
			}
			Vector2 aside = Random.insideUnitCircle * 2f;
			pickup.Init(target.position, target.position + new Vector3(aside.x, 0f, aside.y));
			if (spawned != null)
				spawned.Add(pickup);
			return pickup;
		}
	}
}
