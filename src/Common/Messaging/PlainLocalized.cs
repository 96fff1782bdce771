using Common.Util;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Common.Messaging {
	/// <summary>
	/// Message data whose name and description each hold texts for several languages; one is chosen
	/// when they are loaded.
	/// </summary>
	public class PlainLocalized : Data {
		public PlainLocalized (MetaData metaData) : base(metaData) {}

		protected override void SetName (JToken name)
		{
			SetValue(NameKey,GetLocalizedMessage(name));
		}
		protected override void SetDescription (JToken description)
		{
			SetValue(DescriptionKey,GetLocalizedMessage(description));
		}
		
		private string GetLocalizedMessage( JToken message)
		{
			JToken obj = message.First;
			JObject jObj = message.ToObject<JObject>();
			JToken localized;
			// Keys are matched against the system language name; without a match, the first entry
			// is used.
			if (jObj.TryGetValue(Application.systemLanguage.ToString(),out localized) && localized != null)
				obj = localized;
			return obj.ToString();
		}
	}
}
