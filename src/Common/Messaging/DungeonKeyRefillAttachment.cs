/*
 * Mail attachment that can be applied once for each stored hour, and each application
 * resynchronizes the dungeon keys.
 */
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Common.Util;
using Common.Material;

namespace Common.Messaging {
	public class DungeonKeyRefillAttachment : Attachment {
	
		private int refillHours;
		
		public DungeonKeyRefillAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			// The count drops before the sync, so an amount of 3 allows three applications before
			// CanApply turns false. The description then shows the remaining count.
			refillHours--;
			ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().SyncKeys();
			
			return true;
		}

		public override bool CanApply() {
			return refillHours > 0;
		}

		public override void Load(JObject data) {
			refillHours = int.Parse(data[CommonStrings.INTEGER_AMOUNT].ToString ());
		}

		public override string GetDescription ()
		{
			string template = CommonStrings.HOUR_KEY;
			string[] tokens = new string[2];
			tokens[0] = CommonStrings.INTEGER_DUNGEON_KEY_REFILL;
			tokens[1] = TextUtil.FormatInteger(refillHours);
			return LocaUtil.Localize(template,tokens);
		}
		
	}
}
