/*
 * Friend message whose description arguments pair a fixed token with a metadata value read by key;
 * that value is null when the key is absent.
 */
using Common.Util;

namespace Common.Messaging {
	public class Friend : ClientLocalized {
	
		public Friend(MetaData metaData, string description, string messageType) : base(metaData, description, messageType) {}
		
		public override string[] GetDescriptionArgs ()
		{
			string[] result = new string[2];
			result[0] = CommonStrings.RENAME_ME;
			result[1] = GetValue<string>(CommonStrings.RENAME_ME_2);
			return result;
		}
	}
}
