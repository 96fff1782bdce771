// Stand-in for the SimpleJSON library (JSONNode, JSONArray, JSONClass): a JSON tree that prints through Json.NET.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int index]
		{
			get { return new JSONLazyCreator(this, null); }
			set { }
		}

		public virtual JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this, key); }
			set { }
		}

		public virtual string Value
		{
			get { return string.Empty; }
			set { }
		}

		public int AsInt
		{
			get { int v; int.TryParse(Value, out v); return v; }
			// Numbers and booleans set through these setters are stored as Json.NET values and
			// print without quotes; SimpleJSON keeps every value as a string and prints it quoted.
			set { Set(new JSONData(new JValue(value))); }
		}

		public double AsDouble
		{
			get { double v; double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v); return v; }
			set { Set(new JSONData(new JValue(value))); }
		}

		public bool AsBool
		{
			get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; }
			set { Set(new JSONData(new JValue(value))); }
		}

		/// <summary>Puts a value where this node stands; only a placeholder (JSONLazyCreator) or a value (JSONData) can take one.</summary>
		protected virtual void Set(JSONData value)
		{
		}

		internal virtual JToken ToToken()
		{
			return JValue.CreateNull();
		}

		public override string ToString()
		{
			return ToToken().ToString(Formatting.None);
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(new JValue(s));
		}

		/// <summary>
		/// A missing key gives an empty string here, because no == is overloaded and a placeholder
		/// is not null; SimpleJSON makes its placeholder compare equal to null, so it gives null.
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index < 0 || index >= list.Count ? new JSONLazyCreator(this, null) : list[index]; }
			set
			{
				if (index < 0 || index >= list.Count)
				{
					list.Add(value);
				}
				else
				{
					list[index] = value;
				}
			}
		}

		public override JSONNode this[string key]
		{
			get { return new JSONLazyCreator(this, null); }
			set { list.Add(value); }
		}

		public int Count
		{
			get { return list.Count; }
		}

		internal override JToken ToToken()
		{
			JArray array = new JArray();
			foreach (JSONNode item in list)
			{
				array.Add(item.ToToken());
			}
			return array;
		}
	}

	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return dict.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
			}
			set { dict[key] = value; }
		}

		internal override JToken ToToken()
		{
			JObject obj = new JObject();
			foreach (KeyValuePair<string, JSONNode> pair in dict)
			{
				obj[pair.Key] = pair.Value.ToToken();
			}
			return obj;
		}
	}

	public class JSONData : JSONNode
	{
		private JValue data;

		public JSONData(JValue data)
		{
			this.data = data;
		}

		public override string Value
		{
			get { return data.Type == JTokenType.Boolean ? data.ToString(Formatting.None) : System.Convert.ToString(data.Value, System.Globalization.CultureInfo.InvariantCulture); }
			set { data = new JValue(value); }
		}

		protected override void Set(JSONData value)
		{
			data = value.data;
		}

		internal override JToken ToToken()
		{
			return data;
		}
	}

	/// <summary>
	/// What an absent index or key gives: setting a value on it adds that value to the node it
	/// was asked of (at the end of an array, under its key in an object).
	/// </summary>
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode node;
		private readonly string key;

		public JSONLazyCreator(JSONNode node, string key)
		{
			this.node = node;
			this.key = key;
		}

		public override string Value
		{
			get { return string.Empty; }
			set { Set(new JSONData(new JValue(value))); }
		}

		protected override void Set(JSONData value)
		{
			if (key == null)
			{
				node[-1] = value;
			}
			else
			{
				node[key] = value;
			}
		}
	}
}
