/*
 * Base for message data: at construction it copies the metadata's name and description entries
 * into a string dictionary and serves them through overridable lookups. GetValue reads any other
 * key straight from the raw metadata. Subclasses change behavior by overriding Load, the two
 * setters or Lookup.
 */
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Common.Messaging {
	public abstract class Data {

		private MetaData metaData;
		
		protected Dictionary<string,string> values = new Dictionary<string,string>();
		
		public Data(MetaData metaData)
		{
			this.metaData = metaData;
			// Load is virtual and runs before any subclass constructor body, so overrides cannot
			// rely on state that subclass constructors set.
			Load(metaData != null ? metaData.data : null);
		}

		protected static string NameKey = CommonStrings.DESCRIPTION;
		protected static string DescriptionKey = CommonStrings.MESSAGE_TYPE;
		
		public virtual void Load(JObject data)
		{
			JToken name = null;
			JToken description = null;
			
			if(data != null)
			{
				data.TryGetValue(NameKey,out name);
				data.TryGetValue(DescriptionKey,out description);
			}
			SetName(name);
			SetDescription(description);
		}
		
		public virtual string GetName()
		{
			return Lookup(NameKey);
		}
		
		public virtual string GetDescription()
		{
			return Lookup(DescriptionKey);
		}
		
		protected virtual void SetName(JToken name)
		{
			SetValue(NameKey,name);
		}
		
		protected virtual void SetDescription(JToken description)
		{
			SetValue(DescriptionKey,description);
		}
		
		protected virtual string Lookup(string key)
		{
			string result = string.Empty;
			// On a miss TryGetValue sets result to null. Base Load stores both keys, so after it
			// runs they hold text or an empty string.
			values.TryGetValue(key, out result );
			return result;
		}
		
		protected void SetValue(string key, JToken input)
		{
			values[key] = input != null ? input.ToString() : string.Empty;
		}
		
		public A GetValue<A>(string key)
		{
			JToken original = null;
			if(metaData.data != null)
			{
				metaData.data.TryGetValue(key, out original);
			}
			if(original == null)
			{
				return default(A);
			}
			return original.ToObject<A>();
		}
	}
}
