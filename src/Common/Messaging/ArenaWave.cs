/*
 * Message data whose name is a wave title plus the metadata wave number, shown one-based.
 */
using Common.Util;

namespace Common.Messaging {
	public class ArenaWave : Data {
	
		public ArenaWave(MetaData metaData) : base(metaData) {}

		public override string GetName ()
		{
			string template = CommonStrings.RENAME_ME_COLON_SPACE;
			string[] tokens = new string[2];
			tokens[0] = CommonStrings.ARENA_WAVE_TITLE;
			// Stored wave 0 displays as 1.
			tokens[1] = TextUtil.FormatInteger(GetValue<int>("wave") + 1);
			return LocaUtil.Localize(template,tokens);
		}
	}
}
