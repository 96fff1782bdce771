/*
 * Message data built from texts given to the constructor and localized when read; subclasses can
 * supply the description's arguments.
 */
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Common.Messaging {
	public class ClientLocalized : Data {

		public ClientLocalized(MetaData metaData, string description, string messageType) : base(metaData)
		{
			// Set after the base constructor has finished, because this class's Load override is
			// empty and stores nothing.
			this.values [NameKey] = description;
			this.values [DescriptionKey] = messageType;
		}

		private static string [] EMPTY = new string [0];

		public override string GetName ()
		{
			return LocaUtil.Localize(Lookup(NameKey));
		}
		public override string GetDescription()
		{
			return LocaUtil.Localize(Lookup(DescriptionKey),GetDescriptionArgs());
		}
		
		public override void Load (JObject data)
		{
			
		}
		
		public virtual string[] GetDescriptionArgs()
		{
			return EMPTY;
		}
	}
}
