using Blueprint.Factory;
using Common.Dungeon;
using Common.Material;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Item
{
	/// <summary>
	/// What the player holds: the backpack, the equipment inventory and the wallet. Creations
	/// (upgrades, crafts...) check out their material items and cubelets here.
	/// </summary>
	public class InventoryManager
	{
		/// <summary>
		/// The slots a new player's backpack has, as the game server starts it.
		/// </summary>
		public const int DefaultBackpackSlots = 15;

		private readonly Inventory backpack = new Inventory(InventoryType.BACKPACK, DefaultBackpackSlots);

		private readonly Inventory equipment = new Inventory(InventoryType.EQUIPMENT, DefaultBackpackSlots);

		private readonly Inventory stash = new Inventory(InventoryType.STASH, DefaultBackpackSlots);

		private readonly Currencies currencies = new Currencies();

		private readonly Costumes costumes = new Costumes();

		/// <summary>
		/// The player's dungeon keys; none until the game server tells the count (RequestKeyRefresh).
		/// </summary>
		private readonly DungeonKeys dungeonKeys = new DungeonKeys(0);

		/// <summary>
		/// The backpack.
		/// </summary>
		public Inventory GetInventory()
		{
			return backpack;
		}

		/// <summary>
		/// The village's storage (the stash).
		/// </summary>
		public Inventory GetVillageStorage()
		{
			return stash;
		}

		public Inventory EquipInventory()
		{
			return equipment;
		}

		public Currencies GetCurrencies()
		{
			return currencies;
		}

		/// <summary>
		/// The costumes the player's heroes may wear.
		/// </summary>
		public Costumes GetHeroCostumes()
		{
			return costumes;
		}

		public DungeonKeys GetDungeonKeys()
		{
			return dungeonKeys;
		}

		/// <summary>
		/// Takes the player's items as the game server keeps them: the backpack ("inventory") and
		/// the equipment ("equipment"), each slot an item id, a count and the GUID of a crafted
		/// item, the crafted items they name ("crafted") and the unlocked costumes ("costumes").
		/// </summary>
		public void SetItems(JObject answer)
		{
			foreach (JToken crafted in answer.Value<JArray>("crafted"))
			{
				ObjectManagerHub.Instance.Static.ItemFactory.AddCraftedItemData(crafted.ToObject<CraftedItemData>(JSONUtil.Settings));
			}
			SetSlots(backpack, answer.Value<JArray>("inventory"));
			SetSlots(equipment, answer.Value<JArray>("equipment"));
			if (answer["stash"] != null)
			{
				SetSlots(stash, answer.Value<JArray>("stash"));
			}
			if (answer["costumes"] != null)
			{
				costumes.SetCostumes(answer.Value<JArray>("costumes"));
			}
		}

		private static void SetSlots(Inventory inventory, JArray slots)
		{
			inventory.slots.Clear();
			inventory.IncreaseTotalSlots(slots.Count);
			for (int i = 0; i < slots.Count; i++)
			{
				inventory.slots[i].itemId = slots[i].Value<int>("itemId");
				inventory.slots[i].storedCount = slots[i].Value<int>("quantity");
				inventory.slots[i].itemKey = slots[i].Value<string>("itemGuid");
			}
		}

		/// <summary>
		/// A CompositeRequestDelegate: writes the backpack's and the stash's slots into the payload
		/// ("inventory", "stash", as the game server keeps them), so the server takes the client's
		/// first.
		/// </summary>
		public Server.ServerCallback DataChanged(JObject payload)
		{
			payload["inventory"] = Slots(backpack);
			payload["stash"] = Slots(stash);
			return null;
		}

		private static JArray Slots(Inventory inventory)
		{
			JArray slots = new JArray();
			foreach (InventorySlot slot in inventory.slots)
			{
				slots.Add(new JObject { { "itemId", slot.itemId }, { "quantity", (int)slot.storedCount }, { "itemGuid", slot.itemKey } });
			}
			return slots;
		}

		/// <summary>
		/// Converts cubelets of one kind between tiers through the game server
		/// (item/convertCubelets): the amount of the first tier goes, the cubelets of the other
		/// tier it makes come (ten of a tier make one of the next, one makes ten of the one
		/// below), the gold the new cubelets cost is paid, and a CONVERT CubeletEvent is told.
		/// False (nothing sent) when the backpack holds fewer.
		/// </summary>
		public bool ConvertCubelets(CUBELET_IDs type, int fromTier, int toTier, int amount)
		{
			int fromId = GetCubeletItemId(type, fromTier);
			int toId = GetCubeletItemId(type, toTier);
			if (fromId < 0 || toId < 0 || amount <= 0 || !backpack.HasItems(fromId, amount))
			{
				return false;
			}
			JObject payload = new JObject { { "type", (int)type }, { "fromTier", fromTier }, { "toTier", toTier }, { "amount", amount } };
			Server.GameServer.Send("item/convertCubelets", payload, answer =>
			{
				if (answer["error"] != null)
				{
					Logger.LogError(answer.Value<string>("error"), LoggerCategory.NO_CATEGORY);
					return;
				}
				backpack.SubstractByCategoryAndFix(fromId, amount, false);
				backpack.AddByCategoryAndUpdateCount(toId, answer.Value<int>("converted"), false);
				currencies.ModifyCurrency((int)CURRENCY_IDs.GOLD, -answer.Value<int>("gold"));
				EventManagement.Events.Instance.Dispatch(new EventManagement.CubeletEvent(EventManagement.CUBELET_EVENT_TYPE.CONVERT));
			}, Server.RequestType.Normal, null);
			return true;
		}

		/// <summary>
		/// Takes the creation's material items and cubelets out of the backpack; its currencies
		/// are taken from the wallet by the caller (the creation itself, or PayMaterials). Nothing
		/// is taken unless all of them are there; the result tells whether the backpack changed.
		/// </summary>
		public bool Raffle(CreateableFromMaterial createable)
		{
			IMaterials listed = createable as IMaterials;
			MaterialCost cost = createable.GetMaterialCost();
			System.Collections.Generic.List<Material.Item> items = listed != null ? listed.GetEquipables() : cost.items;
			System.Collections.Generic.List<Cubelet> cubelets = listed != null ? listed.GetCubelets() : cost.cubelets;
			foreach (Material.Item item in items)
			{
				if (!backpack.HasItems(item.id, item.amount))
				{
					return false;
				}
			}
			foreach (Cubelet cubelet in cubelets)
			{
				if (cubelet.amount > 0 && !backpack.HasItems(GetCubeletItemId(cubelet.id, cubelet.tier), cubelet.amount))
				{
					return false;
				}
			}
			bool changed = false;
			foreach (Material.Item item in items)
			{
				changed |= item.amount > 0 && backpack.SubstractByCategoryAndFix(item.id, item.amount, false);
			}
			foreach (Cubelet cubelet in cubelets)
			{
				changed |= cubelet.amount > 0 && backpack.SubstractByCategoryAndFix(GetCubeletItemId(cubelet.id, cubelet.tier), cubelet.amount, false);
			}
			return changed;
		}

		/// <summary>
		/// Puts received loot (a claimed bundle) into the wallet and the backpack: its currencies,
		/// items and cubelets.
		/// </summary>
		public void IntegrateLoot(ILoot loot)
		{
			foreach (Currency currency in loot.GetCurrencies())
			{
				currencies.ModifyCurrency((int)currency.id, currency.amount);
			}
			foreach (Material.Item item in loot.GetEquipables())
			{
				backpack.AddLoot(item.id, item.amount);
			}
			foreach (Cubelet cubelet in loot.GetCubelets())
			{
				backpack.AddLoot(GetCubeletItemId(cubelet.id, cubelet.tier), cubelet.amount);
			}
		}

		/// <summary>
		/// Pays the creation's price: its currencies from the wallet, its items and cubelets from
		/// the backpack (Raffle, whose result it tells).
		/// </summary>
		public bool PayMaterials(CreateableFromMaterial createable)
		{
			// Read as Raffle reads the items: from the creation's own lists where it keeps them.
			IMaterials listed = createable as IMaterials;
			foreach (Material.Currency currency in listed != null ? listed.GetCurrencies() : createable.GetMaterialCost().currencies)
			{
				currencies.TakeCurrency(currency);
			}
			return Raffle(createable);
		}

		/// <summary>
		/// How many cubelets of the material and tier the backpack holds.
		/// </summary>
		public int GetCubeletAmount(CUBELET_IDs type, int tier)
		{
			return backpack.GetItemCount(GetCubeletItemId(type, tier));
		}

		/// <summary>
		/// The item id of the cubelet of this material and tier; -1 when the item table has none.
		/// </summary>
		public static int GetCubeletItemId(CUBELET_IDs type, int tier)
		{
			foreach (BlueprintBase row in ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprints())
			{
				ItemBlueprint blueprint = row as ItemBlueprint;
				if (blueprint != null && blueprint.cubeletItemAttributes != null && blueprint.cubeletItemAttributes.type == type && blueprint.cubeletItemAttributes.tier == tier)
				{
					return blueprint.id;
				}
			}
			return -1;
		}
	}
}
