/*
 * Attachment for an incoming friend request. Load keeps the own friend id and the requester name,
 * Apply sends a friend response with both, and the description names the requester.
 */
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging {
	public class FriendRequestAttachment : Attachment {
		
		private string ownFriendId;
		private string requesterName;
		
		public FriendRequestAttachment(JObject data) : base(data) { }
		
		public override bool Apply() {
			// Always reports success; this method does not check what the response call does.
			ObjectManagerHub.Instance.FriendManager.SendFriendResponse(ownFriendId, requesterName);
			return true;
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			ownFriendId = data.Value<string>(CommonStrings.FRIEND_ID);
			requesterName = data.Value<string>(CommonStrings.RENAME_ME);
		}

		public override string GetDescription ()
		{
			string template = CommonStrings.RENAME_ME_2;
			string[] tokens = new string[2];
			tokens[0] = CommonStrings.FRIEND_REQUEST;
			tokens[1] = requesterName;
			return LocaUtil.Localize(template,tokens);
		}
		
	}
}
