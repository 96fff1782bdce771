using Common.ObjectManager;
using Common.Material;
using Newtonsoft.Json.Linq;
namespace Common.Messaging {
	/// <summary>
	/// A crafted item identified by GUID, added to loot by name rather than as an item.
	/// </summary>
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
			// Must register the crafted data before the GUID lookup below can find it.
			ObjectManagerHub.manager.Item.ItemLister.AddCraftedItemData(plainItem);
			guid = plainItem.GUID;
			equippableItem = ObjectManagerHub.manager.Item.ItemLister.GetEquippableItemByGUID(plainItem.GUID);
		}

		public override string GetDescription()
		{
			return equippableItem.GetCleanName();
		}

		public void ModifyLoot(ILoot loot)
		{
			loot.GetLootNames().Add(guid);
		}


	}
}
