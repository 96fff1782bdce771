/*
 * Message data whose stored texts are localized on every lookup; empty or missing values pass
 * through without localizing.
 */
using Common.Util;

namespace Common.Messaging {
	public class Localized : Data {
		public Localized (MetaData metaData) : base(metaData) {}
		protected override string Lookup (string key)
		{
			string result = base.Lookup (key);
			if (!string.IsNullOrEmpty ( result )) {
				result = LocaUtil.Localize ( result );
			}
			return result;
		}
	}
}
