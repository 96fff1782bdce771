/*
 * Builds a grid of AttributeData rows from the active hero's displayable attributes and keeps them
 * current through the event system. InitViewModel reuses existing child rows in order, creates the
 * rest from prefabs, and maps each attribute key to its row. Later updates only touch rows whose
 * key was mapped then. When a UI element holding an equipable item is selected, a cloned hero
 * equips the item, and the clone's values are shown as comparisons on the rows.
 */
using Common.EventManagement;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class AttributesViewModel : ViewModel
	{
		public List<ITEM_EFFECT_TYPE> filter = new List<ITEM_EFFECT_TYPE>();
		public bool addDps = true;
		public bool addPower = false;
		public bool addBonusDamage = false;
		public bool hideAllStandardAttributes = false;
		public bool hideZeroValues = false;

		public GameObject attributePrefab;
		public GameObject attributeLastPrefab;
		public GameObject grid;

		private Dictionary<string, AttributeData> attributes = new Dictionary<string, AttributeData>();

		private Common.Hero.SilentHero localHero = null;

		public override void InitViewModel()
		{
			var i = 0;
			var heroAttributes = GetCurrentHeroAttributesList();
			int count = heroAttributes.Count;
			var existingAttributes = grid.GetComponentsInChildren<AttributeData>(true);
			int existingCount = existingAttributes.Length;

			foreach (var attribute in heroAttributes)
			{
				// Existing children, inactive ones included, are reused by position; e.g. with 3
				// existing rows and 5 attributes, rows 4 and 5 are instantiated.
				AttributeData data = i < existingCount ? existingAttributes[i] : null;
				i++;

				if (data == null)
				{
					// After the increment, count == i marks the final attribute, which gets the
					// last-row prefab when one is assigned.
					var go = NGUITools.AddChild(grid, (count == i && attributeLastPrefab != null) ? attributeLastPrefab : attributePrefab);
					data = go.GetComponent<AttributeData>();
				}

				// This key map is the only link later updates use, so an attribute absent at init
				// never gets a row.
				attributes[attribute.Key] = data;
				SetData(data, attribute.Value);
			}

			
			Reposition();
			Events.Instance.AddListener<AttributeChangedEvent>(OnAttributeChanged);
			Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
		}

		private void SetData(AttributeData data, FormattedAttributeBase attribute)
		{
			data.SetData(attribute);
			// With hideZeroValues, a row whose value is exactly zero is deactivated rather than
			// removed, so it can reappear later.
			data.gameObject.SetActive(!(hideZeroValues && attribute.Value == 0.0f));
		}

		private List<KeyValuePair<string, FormattedAttributeBase>> GetCurrentHeroAttributesList()
		{
			var hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();

			return GetAttributesList(hero);
		}

		private List<KeyValuePair<string, FormattedAttributeBase>> GetLocalHeroAttributesList()
		{
			return GetAttributesList(localHero);
		}

		private List<KeyValuePair<string, FormattedAttributeBase>> GetAttributesList(Hero.Hero hero)
		{
			Hero.Hero h = hero;
			bool dps = addDps;
			bool power = addPower;
			// A non-empty filter is always passed; an empty one is passed only when
			// hideAllStandardAttributes is set, otherwise null is passed.
			var filt = filter.Count > 0 ? filter : (hideAllStandardAttributes ? filter : null);

			var heroAttributes = AttributeUtil.GetDisplayableHeroAttributeList(h, dps, power, filt);
			
			if (addBonusDamage)
			{
				AttributeUtil.AddHeroBaseAttribute(ref heroAttributes, hero);
			}
			
			return heroAttributes;
		}

		void OnDestroy()
		{
			// These match the listeners added in InitViewModel; the selection listener instead
			// follows enable and disable.
			Events.Instance.RemoveListener<AttributeChangedEvent>(OnAttributeChanged);
			Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
		}

		void OnAttributeChanged(AttributeChangedEvent e)
		{
			// While hidden, the refresh is deferred through IsDirty, and OnEnable performs it.
			if (!gameObject.activeInHierarchy)
			{
				IsDirty = true;
				return;
			}

			UpdateAttributes();
		}

		void UpdateAttributes()
		{
			foreach (var att in GetCurrentHeroAttributesList())
			{
				AttributeData data;
				if (attributes.TryGetValue(att.Key, out data))
				{
					SetData(data, att.Value);

					// Visibility may have changed, so the grid is laid out again, once per matched
					// row.
					if (hideZeroValues)
						Reposition();
				}
			}
		}

		void UpdateComparison()
		{
			if (localHero == null) return;

			foreach (var att in GetLocalHeroAttributesList())
			{
				AttributeData data;
				if (attributes.TryGetValue(att.Key, out data))
				{
					data.SetComparisonData(att.Value);
				}
			}
		}

		void OnEnable()
		{
			Events.Instance.AddListener<SelectedUIEvent>(OnSelected);

			if (IsDirty)
			{
				UpdateAttributes();
				IsDirty = false;
			}
		}

		void OnDisable()
		{
			Events.Instance.RemoveListener<SelectedUIEvent>(OnSelected);
		}

		void OnSelected(SelectedUIEvent e)
		{
			var slot = e.SelectedGameObject.GetComponent<GameInventoryItem>();

			// The clone is rebuilt from the active hero on every selection, so earlier trial
			// equips do not pile up, and rows are reset to current values before any comparison.
			SetupHero(ObjectManagerHub.Instance.HeroManager.GetActiveHero());
			UpdateAttributes();

			if (slot != null)
			{
				if (!slot.IsEmpty() && slot.GetItem().itemType == ITEM_TYPE.EQUIPABLE)
				{
					var item = (slot.GetItem() as EquipableItem);

					EquipToLocalHero(item);
					UpdateComparison();
				}
			}
		}

		private void SetupHero(Common.Hero.Hero hero)
		{
			// Trial equips change the clone's attributes without touching the active hero.
			localHero = hero == null ? null : SilentHero.CloneHero(hero);
		}

		private void EquipToLocalHero(EquipableItem item)
		{
			if (localHero == null) return;

			var equippedSlot = HeroEquipper.ResolveEquipSlot(localHero, item, ITEM_SLOT.NONE, true);
			EquipableItem leftItem = null;

			if (equippedSlot != ITEM_SLOT.NONE)
			{
				// For the right hand, an off-hand item in the left hand is taken off first and put
				// back afterwards; any other left-hand item stays where it is.
				if (equippedSlot == ITEM_SLOT.RIGHTHAND)
				{
					var equippedItems = localHero.GetEquippedItems();

					leftItem = equippedItems[(int)ITEM_SLOT.LEFTHAND];

					if (leftItem != null && leftItem.ItemEquipType() == EQUIPABLE_ITEM_TYPE.OFFHAND)
						localHero.Unequip(ITEM_SLOT.LEFTHAND, false, true);
					else
						leftItem = null;
				}

				// The target slot is emptied before the new item goes into it.
				localHero.Unequip(equippedSlot, false, true);
				localHero.Equip(item, equippedSlot, false);

				if (leftItem != null)
					localHero.Equip(leftItem, ITEM_SLOT.LEFTHAND, false);
			}
		}

		void Reposition()
		{
			grid.GetComponent<UIGrid>().Reposition();
		}

		void OnHeroChanged(HeroChangedEvent e)
		{
			UpdateAttributes();
		}
	}
}
