using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The localization lookup. The texts of the current language are read once from
	/// Resources/Localization/&lt;language&gt; (a JSON object of key and text). A key with no text
	/// comes back as itself.
	/// </summary>
	public static class LocaUtil
	{
		public const string DefaultLanguage = "English";

		/// <summary>The body key of a popup is its title key plus this.</summary>
		public const string TextSuffix = "_text";

		/// <summary>The description key of a name key is the name key plus this.</summary>
		public const string DescSuffix = "_desc";

		/// <summary>The key of a trait's perks text is its header key plus this.</summary>
		public const string PERKS = "_perks";

		/// <summary>The prefix of the keys every screen shares.</summary>
		public const string LOC_KEY_COMMON = "common_";

		/// <summary>The part of a cockpit help key between the help prefix and the quantity type.</summary>
		public const string SUFFIX_COCKPIT_GEN_OBJECTIVE = "cockpit_gen_objective_";

		public const string NEW_LINE = "\n";

		private static Dictionary<string, string> texts;

		private static string language = DefaultLanguage;

		public static string Language
		{
			get { return language; }
			set
			{
				language = value;
				texts = null;
			}
		}

		private static Dictionary<string, string> Texts
		{
			get
			{
				if (texts == null)
				{
					texts = new Dictionary<string, string>();
					TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
					if (file != null && file.text.Length > 0)
					{
						foreach (KeyValuePair<string, JToken> entry in JObject.Parse(file.text))
						{
							texts[entry.Key] = (string)entry.Value;
						}
					}
				}
				return texts;
			}
		}

		/// <summary>
		/// The text of the key, with each name of the name/value pairs replaced by its value:
		/// GetText("WING_NAME", new string[] { "%NUMBER%", "2" }).
		/// </summary>
		public static string GetText(string key, params string[] nameValuePairs)
		{
			string text;
			if (key == null || !Texts.TryGetValue(key, out text))
			{
				text = key;
			}
			if (text != null && nameValuePairs != null)
			{
				for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
				{
					if (!string.IsNullOrEmpty(nameValuePairs[i]))
					{
						text = text.Replace(nameValuePairs[i], nameValuePairs[i + 1]);
					}
				}
			}
			return text;
		}

		/// <summary>
		/// GetText of the key with that string table id.
		/// </summary>
		public static string GetText(int keyId, params string[] nameValuePairs)
		{
			return GetText(Helpers.StringTable.GetString2(keyId), nameValuePairs);
		}

		/// <summary>
		/// The same lookup as GetText.
		/// </summary>
		public static string Get(string key, params string[] nameValuePairs)
		{
			return GetText(key, nameValuePairs);
		}

		/// <summary>
		/// The same lookup as GetText.
		/// </summary>
		public static string Localize(string key, params string[] nameValuePairs)
		{
			return GetText(key, nameValuePairs);
		}
	}
}
