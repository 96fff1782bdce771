using System.Collections.Generic;
using Common.EventManagement;
using Common.Item;
using Common.Util;
using Game.Core;
using Newtonsoft.Json.Linq;

namespace Common.Hero
{
	/// <summary>
	/// A hero of the player's roster, made from its HeroData. Besides its own attributes it holds
	/// what the family tree gives it (bonus attributes, item effects, extra damage); applyStats
	/// tells the game that these changed.
	/// </summary>
	public class Hero
	{
		/// <summary>
		/// The regeneration every hero starts with, from the player settings.
		/// </summary>
		public static float HEALTH_REGEN_RATE_DEFAULT;

		public static float MANA_REGEN_RATE_DEFAULT;

		protected HeroData mData;

		private int bonusStrength;
		private int bonusDexterity;
		private int bonusIntellect;

		private readonly List<ItemEffect> itemEffects = new List<ItemEffect>();

		private readonly HeroDamage heroDamage = new HeroDamage();

		/// <summary>
		/// The equipment slots, HEAD to CHEST.
		/// </summary>
		public const int EquipmentSlots = 12;

		private EquipableItem[] equippedItems;

		/// <summary>
		/// What the hero was worth when it last left the roster or came back (sacrifice payout,
		/// revive cost).
		/// </summary>
		private int coins;

		public Hero(HeroData pData)
		{
			mData = pData;
		}

		public int GetID()
		{
			return mData.id;
		}

		public string GetName()
		{
			return mData.name;
		}

		public Gender GetGender()
		{
			return mData.gender;
		}

		public HeroVoice GetVoice()
		{
			return mData.Appearance.Voice;
		}

		public HeroData getHeroData()
		{
			return mData;
		}

		public int GetLevel()
		{
			return mData.level;
		}

		/// <summary>
		/// Whether the hero has reached the level of its next locked trait, so that it can be
		/// unlocked (HeroTraitUnlocker).
		/// </summary>
		public bool CanUnlockNext()
		{
			foreach (HeroTrait trait in new Traits(mData.traits).GetHeroTraits())
			{
				if (!trait.IsUnlocked())
				{
					return GetLevel() >= trait.GetLevelToUnlock();
				}
			}
			return false;
		}

		public Class GetClass()
		{
			return mData.heroClass;
		}

		/// <summary>
		/// What the hero wears, by ITEM_SLOT (null for an empty slot); read from the crafted
		/// items named in its data the first time it is asked.
		/// </summary>
		protected EquipableItem[] mEquippedItems
		{
			get { return GetEquippedItems(); }
		}

		public EquipableItem[] GetEquippedItems()
		{
			if (equippedItems == null)
			{
				equippedItems = new EquipableItem[EquipmentSlots];
				string[] guids = mData.equippedItems ?? new string[0];
				for (int i = 0; i < guids.Length && i < EquipmentSlots; i++)
				{
					equippedItems[i] = string.IsNullOrEmpty(guids[i]) ? null : (EquipableItem)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(guids[i]);
				}
			}
			return equippedItems;
		}

		/// <summary>
		/// Marks that one of the hero's worn items was upgraded at the alchemist's.
		/// </summary>
		public void setItemLocked(bool locked)
		{
			itemLocked = locked;
		}

		private bool itemLocked;

		/// <summary>
		/// Puts the item into the slot (the slot must be empty: Unequip it first); with notify,
		/// the change is told (applyStats).
		/// </summary>
		public void Equip(EquipableItem item, ITEM_SLOT slot, bool notify)
		{
			GetEquippedItems()[(int)slot] = item;
			StoreEquipment();
			applyStats(notify);
		}

		/// <summary>
		/// Empties the slot and returns what it held (null for an empty slot). With notify, the
		/// change is told; with keepStats, the hero's stats are left for the Equip that follows.
		/// </summary>
		public EquipableItem Unequip(ITEM_SLOT slot, bool notify, bool keepStats)
		{
			EquipableItem[] items = GetEquippedItems();
			EquipableItem removed = items[(int)slot];
			items[(int)slot] = null;
			StoreEquipment();
			applyStats(notify && !keepStats);
			return removed;
		}

		private void StoreEquipment()
		{
			string[] guids = new string[EquipmentSlots];
			for (int i = 0; i < EquipmentSlots; i++)
			{
				guids[i] = equippedItems[i] != null ? equippedItems[i].GetUID() : null;
			}
			mData.equippedItems = guids;
		}

		/// <summary>
		/// Dresses the hero in the costume (0 for none); with notify, the change is told.
		/// </summary>
		public void EquipCostume(int id, bool notify)
		{
			mData.equippedCostume = id;
			applyStats(notify);
		}

		public bool IsDead()
		{
			return !mData.alive;
		}

		/// <summary>
		/// A hero plays while it is alive; a fallen hero is locked until it is revived.
		/// </summary>
		public bool IsUnlocked
		{
			get { return mData.alive; }
		}

		public void SetUnlocked(bool unlocked)
		{
			mData.alive = unlocked;
		}

		public void SetCoins(int amount)
		{
			coins = amount;
		}

		public int GetCoins()
		{
			return coins;
		}

		public void setBonusStrength(int amount)
		{
			bonusStrength += amount;
		}

		public void setBonusDexterity(int amount)
		{
			bonusDexterity += amount;
		}

		public void setBonusIntellect(int amount)
		{
			bonusIntellect += amount;
		}

		public int TotalStrength
		{
			get { return mData.strength + bonusStrength + (int)GetEquippedEffectValue(ITEM_EFFECT_TYPE.STRENGTH); }
		}

		public int TotalDexterity
		{
			get { return mData.dexterity + bonusDexterity + (int)GetEquippedEffectValue(ITEM_EFFECT_TYPE.DEXTERITY); }
		}

		public int TotalIntellect
		{
			get { return mData.intelligence + bonusIntellect + (int)GetEquippedEffectValue(ITEM_EFFECT_TYPE.INTELLECT); }
		}

		public void addItemEffect(ItemEffect effect)
		{
			itemEffects.Add(effect);
		}

		/// <summary>
		/// The sum of the hero's effects of this type, those of the items it wears included.
		/// </summary>
		public float GetTotalEffectValue(ITEM_EFFECT_TYPE type)
		{
			float total = 0f;
			foreach (ItemEffect effect in itemEffects)
			{
				if (effect.type == type)
				{
					total += effect.value;
				}
			}
			return total + GetEquippedEffectValue(type);
		}

		/// <summary>
		/// The sum of the effects of this type of the items the hero wears.
		/// </summary>
		private float GetEquippedEffectValue(ITEM_EFFECT_TYPE type)
		{
			float total = 0f;
			foreach (EquipableItem item in GetEquippedItems())
			{
				if (item != null)
				{
					foreach (ItemEffect effect in item.GetEffects())
					{
						total += effect.type == type ? effect.value : 0f;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// The extra damage the village's family tree gives the hero's hits.
		/// </summary>
		public float GetBaseAttributeValue()
		{
			return heroDamage.GetDamageOfType(DamageType.PHYSICAL);
		}

		/// <summary>
		/// The hero's effects of this type on top of a base value (a regeneration rate...).
		/// </summary>
		public float GetTotalEffectValue(ITEM_EFFECT_TYPE type, float baseValue)
		{
			return baseValue + GetTotalEffectValue(type);
		}

		public float TotalHealth
		{
			get { return GetTotalEffectValue(ITEM_EFFECT_TYPE.HEALTH); }
		}

		public float TotalMana
		{
			get { return GetTotalEffectValue(ITEM_EFFECT_TYPE.MANA); }
		}

		public float CriticalStrikeChance
		{
			get { return GetTotalEffectValue(ITEM_EFFECT_TYPE.CRIT_CHANCE); }
		}

		public float CriticalStrikeDamage
		{
			get { return GetTotalEffectValue(ITEM_EFFECT_TYPE.CRIT_DAMAGE); }
		}

		public float BaseDamageResistance
		{
			get { return GetTotalEffectValue(ITEM_EFFECT_TYPE.ARMOR); }
		}

		/// <summary>
		/// A hero reacts to no game event; a kind of hero that does overrides this.
		/// </summary>
		protected virtual void HandleGameEvent(GameEvent e)
		{
		}

		public HeroDamage getHeroDamage()
		{
			return heroDamage;
		}

		/// <summary>
		/// Tells the game that the hero's stats changed (a HeroChangedEvent), when notify is set.
		/// </summary>
		public virtual void applyStats(bool notify)
		{
			if (notify)
			{
				Events.Instance.Dispatch(new HeroChangedEvent(this));
			}
		}

		/// <summary>
		/// The hero's model in the village, while a hero stage shows it.
		/// </summary>
		private UnityEngine.GameObject sceneObject;

		public void SetSceneObject(UnityEngine.GameObject go)
		{
			sceneObject = go;
		}

		/// <summary>
		/// Forgets the model if it is the one the hero holds.
		/// </summary>
		public void RemoveSceneObject(UnityEngine.GameObject go)
		{
			if (sceneObject == go)
			{
				sceneObject = null;
			}
		}

		/// <summary>
		/// A living hero comes back to full health: the health it lost is not kept.
		/// </summary>
		public void HandleFullRevive()
		{
			mData.alive = true;
		}

		/// <summary>
		/// Health is not stored with the hero, so the state sent to the server starts full.
		/// </summary>
		public void ResetCurrentHealth()
		{
		}

		/// <summary>
		/// The hero's model in the dungeon, kept from the floor it last left.
		/// </summary>
		private UnityEngine.GameObject model;

		public void SetModel(UnityEngine.GameObject go)
		{
			model = go;
		}

		/// <summary>
		/// Whether the hero's dungeon model is still in play.
		/// </summary>
		public bool IsSpawned()
		{
			return model != null;
		}

		/// <summary>
		/// The hero falls: it is no longer alive, and its death is reported (with notify, the
		/// change is told too).
		/// </summary>
		public void Kill(bool notify)
		{
			mData.alive = false;
			applyStats(notify);
			ObjectManager.ObjectManagerHub.Instance.HeroManager.ReportHeroDeath(this);
		}

		/// <summary>
		/// The skills the hero plays with, from its data.
		/// </summary>
		public Game.Skill.Build GetBuild()
		{
			return new Game.Skill.Build(mData.build);
		}

		/// <summary>
		/// Puts the models of the worn items on the hero's model, each where its kind is worn.
		/// </summary>
		public void ApplyItemModels(UnityEngine.GameObject heroModel)
		{
			foreach (EquipableItem item in GetEquippedItems())
			{
				if (item != null)
				{
					string mesh = ItemUtil.GetCraftedItemVariation(item.ItemRecipeBlueprint(), item.craftedItemData);
					UnityEngine.GameObject instance = ResourceUtil.Load<UnityEngine.GameObject>(mesh, true);
					MeshUtil.AttachEquipmentModel(heroModel, instance, string.Empty, MeshUtil.GetEquipableItemSlot(item.ItemEquipType()), false, mData);
				}
			}
		}

		/// <summary>
		/// Arms the combat controller with the weapons in the hero's hands (bare hands for none;
		/// an off-hand item that is no weapon gives no attacks); the hero's extra physical damage
		/// adds to every hit, and its traits give the bonuses by weapon and by damage type.
		/// </summary>
		public void CreateArsenal(PlayerCombatController cc)
		{
			Traits traits = new Traits(mData.traits);
			for (int i = 0; i < cc.damageBonus.Length; i++)
			{
				cc.damageBonus[i] = traits.GetDamageMultiplier((DamageType)i);
			}
			for (int i = 0; i < cc.weaponBonus.Length; i++)
			{
				cc.weaponBonus[i] = traits.GetWeaponMultiplier((WEAPON_TYPE)i);
			}
			EquipableItem[] items = GetEquippedItems();
			EquipableItem offHand = items[(int)ITEM_SLOT.LEFTHAND];
			if (offHand != null && offHand.ItemEquipType() != EQUIPABLE_ITEM_TYPE.WEAPON)
			{
				offHand = null;
			}
			cc.SetWeapons(heroDamage.GetDamageOfType(DamageType.PHYSICAL), items[(int)ITEM_SLOT.RIGHTHAND], offHand);
		}

		/// <summary>
		/// The hero's quality: the number of traits it has unlocked.
		/// </summary>
		public ITEM_QUALITY GetQuality()
		{
			return new Traits(mData.traits).GetQuality();
		}

		/// <summary>
		/// Gives the hero its own look, drawn from its appearance seed.
		/// </summary>
		public void UpdateDefaultBp()
		{
			mData.Appearance.Randomize(mData);
		}

		/// <summary>
		/// Dresses the model as this hero: its body parts in its skin tone (ModelSetup), then the
		/// items it wears.
		/// </summary>
		public void UpdateModel(UnityEngine.GameObject heroModel)
		{
			ModelSetup setup = heroModel.GetComponent<ModelSetup>();
			if (setup != null)
			{
				setup.Init(mData);
			}
			ApplyItemModels(heroModel);
		}

		/// <summary>
		/// The skills the hero plays with from now on.
		/// </summary>
		public void SetBuild(Game.Skill.Build build)
		{
			mData.build = build.ToData();
		}

		/// <summary>
		/// The hero takes the state the server gives it (a trained hero: its level and traits);
		/// with notify, the change is told.
		/// </summary>
		public void AppendHero(HeroData data, bool notify)
		{
			mData.level = data.level;
			mData.xp = data.xp;
			mData.traits = data.traits;
			applyStats(notify);
		}

		public JObject ToJson()
		{
			return JObject.FromObject(mData.ToBasicData());
		}
	}

	/// <summary>
	/// The extra damage a hero deals, by damage type.
	/// </summary>
	public class HeroDamage
	{
		private readonly Dictionary<DamageType, float> damage = new Dictionary<DamageType, float>();

		public void AddDamageOfType(DamageType type, float amount)
		{
			float current;
			damage[type] = damage.TryGetValue(type, out current) ? current + amount : amount;
		}

		public float GetDamageOfType(DamageType type)
		{
			float amount;
			return damage.TryGetValue(type, out amount) ? amount : 0f;
		}
	}
}
