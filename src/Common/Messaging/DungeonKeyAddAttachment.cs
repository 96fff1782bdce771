/*
 * Mail attachment that grants dungeon keys. Load reads an integer amount and Apply adds it to the
 * inventory's dungeon keys. The same amount drives the description and the custom loot entry.
 */
using Common.ObjectManager;
using Common.Material;
using Common.Util;
using Newtonsoft.Json.Linq;
namespace Common.Messaging {
	public class DungeonKeyAddAttachment : Attachment, ICustomLootModifier {
	
		private int dungeonKeyAmount;
		public DungeonKeyAddAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().AddKeys(dungeonKeyAmount);
			return true;
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			// The amount is read as text and then parsed, so a non-integer value throws here.
			dungeonKeyAmount = int.Parse(data[CommonStrings.INTEGER_AMOUNT].ToString ());
		}
		public int GetAmount() {
			return dungeonKeyAmount;
		}
		
		public override string GetDescription()
		{
			return AttachmentUtil.GetAmountText (CommonStrings.INTEGER_DUNGEON_KEY, dungeonKeyAmount);
		}
		
		public void ModifyCustomLoot(ICustomLoot loot)
		{
			loot.AddLoot("integer_dungeon_key", "demon_key_00", dungeonKeyAmount, 1.0f);
		}

		public override bool TryMerge(IAttachment other)
		{
			if((other as DungeonKeyAddAttachment) != null)
			{
				// Attachments of the same type combine, e.g. 2 keys and 3 keys become one
				// attachment of 5.
				dungeonKeyAmount += ((DungeonKeyAddAttachment)other).dungeonKeyAmount;
				return true;
			}
			return false;
		}
	}
}
