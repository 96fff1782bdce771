using Common.Util;
using UnityEngine;

namespace Common.Item
{
	/// <summary>
	/// An item made from its blueprint.
	/// </summary>
	public class Item
	{
		protected ItemBlueprint blueprint;

		public int dataId;

		public ITEM_TYPE itemType;

		public Item(ItemBlueprint blueprint)
		{
			this.blueprint = blueprint;
			dataId = blueprint.id;
			itemType = blueprint.type;
		}

		/// <summary>
		/// An item with no item-table row (a crafted item is made from its recipe instead).
		/// </summary>
		protected Item(int dataId, ITEM_TYPE itemType)
		{
			this.dataId = dataId;
			this.itemType = itemType;
		}

		/// <summary>
		/// The item's name key in the data tables.
		/// </summary>
		public virtual string idString
		{
			get { return blueprint != null ? blueprint.idString : string.Empty; }
		}

		/// <summary>
		/// The item's table row; null for an item made without one.
		/// </summary>
		public ItemBlueprint ItemData
		{
			get { return blueprint; }
		}

		public ITEM_QUALITY Rarity
		{
			get { return blueprint != null ? blueprint.quality : ITEM_QUALITY.COMMON; }
		}

		public virtual string GetName()
		{
			return LocaUtil.GetText(idString);
		}

		/// <summary>
		/// The item's info (the dialogs' description): its name.
		/// </summary>
		public virtual Common.UI.Dialogs.InfoData GetInfoText()
		{
			return new Common.UI.Dialogs.InfoData(GetName());
		}

		/// <summary>
		/// The sprite the item's icon is drawn with; its icon path is built from it.
		/// </summary>
		public virtual string BaseSpriteName()
		{
			return idString;
		}

		/// <summary>
		/// The gold the game pays for one of the item (its table's sell price).
		/// </summary>
		public virtual int GetSellValue()
		{
			return blueprint != null ? blueprint.sellPrice : 0;
		}

		/// <summary>
		/// Items that do not wear are always whole.
		/// </summary>
		public virtual float GetDurabilityRatio()
		{
			return 1f;
		}

		/// <summary>
		/// Whether the active hero can equip the item into the slot; only equipables can.
		/// </summary>
		public virtual bool compatibleWithPlayer(Inventory inventory, Common.Hero.ITEM_SLOT slot = Common.Hero.ITEM_SLOT.NONE)
		{
			return false;
		}

		/// <summary>
		/// Uses the item from the inventory; an item with no use does nothing and says so.
		/// </summary>
		public virtual bool TryUse(Inventory inventory)
		{
			return false;
		}

		/// <summary>
		/// A new instance of the item's model (the 3D item views show it), named after the item.
		/// </summary>
		public virtual GameObject CreateMesh()
		{
			return CreateInstantiateInPlaygroundWithHoverName("Items/Meshes/" + BaseSpriteName());
		}

		/// <summary>
		/// A new instance of the view at the path, named after the item so that hovering shows it.
		/// </summary>
		protected GameObject CreateInstantiateInPlaygroundWithHoverName(string path)
		{
			GameObject instance = ResourceUtil.Load<GameObject>(path, true);
			if (instance != null)
			{
				instance.name = GetName();
			}
			return instance;
		}
	}
}
