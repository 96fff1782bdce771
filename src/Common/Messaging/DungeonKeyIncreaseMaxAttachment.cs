/*
 * Mail attachment that raises the maximum number of dungeon keys. Load reads an integer amount and
 * Apply adds it to the key limit. The amount also drives the description and the custom loot
 * entry.
 */
using Common.ObjectManager;
using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging {
	public class DungeonKeyIncreaseMaxAttachment : Attachment, ICustomLootModifier {
	
		private int dungeonKeyAmount;

		public DungeonKeyIncreaseMaxAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().AddMaxKeys(dungeonKeyAmount);
			return true;
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			dungeonKeyAmount = int.Parse(data[CommonStrings.INTEGER_AMOUNT].ToString ());
		}

		public override string  GetDescription()
		{
			return AttachmentUtil.GetAmountText (CommonStrings.INTEGER_DUNGEON_KEY_INCREASE_MAX, dungeonKeyAmount);
		}
		
		public void ModifyCustomLoot(ICustomLoot loot)
		{
			// Always added with weight 1.0 under fixed loot identifiers.
			loot.AddLoot("integer_dungeon_key_increase_max", "demon_key_00", dungeonKeyAmount, 1.0f);
		}
		
		public override bool TryMerge(IAttachment other)
		{
			if((other as DungeonKeyIncreaseMaxAttachment) != null)
			{
				// Merging sums the increases, e.g. +1 and +2 become a single +3 attachment.
				dungeonKeyAmount += ((DungeonKeyIncreaseMaxAttachment)other).dungeonKeyAmount;
				return true;
			}
			return false;
		}
	}
}
