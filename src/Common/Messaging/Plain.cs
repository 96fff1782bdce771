/*
 * Message data that uses the base name and description unchanged.
 */
namespace Common.Messaging {
	public class Plain : Data {
		public Plain (MetaData metaData) : base(metaData) {}
	}
}
