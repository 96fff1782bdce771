/*
 * Message data whose name localizes a template with the arena's previous and current integers from
 * metadata; a missing value formats as 0.
 */
using Common.Util;

namespace Common.Messaging {
	public class ArenaRank : Data {
	
		public ArenaRank (MetaData metaData) : base(metaData) {}
		public override string GetName ()
		{
			string template = CommonStrings.RENAME_ME_3_SPACE;
			string[] tokens = new string[4];
			tokens[0] = CommonStrings.NOTIFICATION_ARENA_CLEAR_MESSAGE;
			tokens[1] = TextUtil.FormatInteger(GetValue<int>("previous"));
			tokens[2] = CommonStrings.INTEGER_TO;
			tokens[3] = TextUtil.FormatInteger(GetValue<int>("current"));
			return LocaUtil.Localize(template,tokens);
		}
	}
}
