/*
 * Attachment with no payload; Apply triggers a client-side level up in player progression and
 * always reports success.
 */
using Common.ObjectManager;
using Newtonsoft.Json.Linq;

namespace Common.Messaging {
	public class LevelUpAttachment : Attachment {
	
		public LevelUpAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			ObjectManagerHub.Instance.PlayerProgression.ClientLevelUp ();
			return true;
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
		}

		
	}
}
