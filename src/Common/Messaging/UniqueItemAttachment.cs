/*
 * Attachment carrying one crafted equipable item, identified by a GUID, which it adds to the loot
 * names.
 */
using Common.ObjectManager;
using Common.Material;
using Newtonsoft.Json.Linq;
namespace Common.Messaging {
	public class UniqueItemAttachment : Attachment, ILootModifier {
		
		public UniqueItemAttachment(JObject data) : base(data) { }

		private string guid;
		private Common.Item.EquipableItem equippableItem;
		
		public override bool Apply() {
			return CanApply();
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			var plainItem = data["plain_item"].ToObject<Common.Item.CraftedItemData>(Common.Util.JSONUtil.Settings);
			// Registering the crafted data first lets the GetItemByUID lookup below find the item
			// by its GUID.
			ObjectManagerHub.Instance.Static.ItemFactory.AddCraftedItemData(plainItem);
			guid = plainItem.GUID;
			equippableItem = (Common.Item.EquipableItem)ObjectManagerHub.Instance.Static.ItemFactory.GetItemByUID(plainItem.GUID);
		}

		public override string GetDescription()
		{
			// The name comes from the item resolved in Load.
			return equippableItem.GetName();
		}

		public void ModifyLoot(ILoot loot)
		{
			loot.GetLootNames().Add(guid);
		}


	}
}
