/*
 * Attachment for an item. Load maps the attachment JSON to an item reference and fetches an item
 * instance by its id, which is used for naming and type checks.
 */
using Common.ObjectManager;
using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;
namespace Common.Messaging {
	public class ItemAttachment : Attachment, ILootModifier {
		private Common.Material.Item itemReference;
		
		private Common.Item.Item item;
		
		public ItemAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			// Changes no state and just returns true.
			return CanApply();
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			itemReference = data.ToObject<Common.Material.Item>();

			item = (Common.Item.Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance (itemReference.id);
		}

		public override string  GetDescription()
		{
			return TextUtil.FormatPair(item.GetName(), TextUtil.FormatInteger(itemReference.amount));
		}

		public override bool TryMerge(IAttachment other)
		{
			if((other as ItemAttachment) != null)
			{
				Common.Material.Item otherReward = ((ItemAttachment)other).itemReference;
				
				// Equipable items never merge; other items merge only when the ids match, e.g.
				// amounts 4 and 6 become 10.
				if((item as Common.Item.EquipableItem) == null && itemReference.id == otherReward.id)
				{
					itemReference.amount += otherReward.amount;
					return true;
				}
			}
			return false;
		}
		
		public void ModifyLoot(ILoot loot)
		{
			loot.GetEquipables().Add(itemReference);
		}
	}
}
