using System.Collections.Generic;
using System.Text;
using Common.Util;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Blueprint.Factory
{
	/// <summary>
	/// Loads one blueprint table: a JSON array of rows, the data file that GetBlueprintKey names
	/// (a path under Resources/). Each row becomes a blueprint through ParseBlueprint; rows are found
	/// by id or by idString. An unknown id or idString gives null.
	/// </summary>
	public abstract class BlueprintLoader
	{
		public delegate void ErrorLogger(string message);

		private ErrorLogger errorLogger;

		/// <summary>The rows in file order.</summary>
		protected BlueprintBase[] blueprints = new BlueprintBase[0];

		private Dictionary<int, BlueprintBase> byId = new Dictionary<int, BlueprintBase>();

		private Dictionary<string, BlueprintBase> byIdString = new Dictionary<string, BlueprintBase>();

		public BlueprintLoader()
		{
		}

		public BlueprintLoader(ErrorLogger errorLogger)
		{
			this.errorLogger = errorLogger;
		}

		/// <summary>The path of the table's data file.</summary>
		public abstract string GetBlueprintKey();

		protected abstract BlueprintBase ParseBlueprint(JObject json);

		/// <summary>
		/// Reads the table's data file and parses it. A missing file throws
		/// FileNotFoundException.
		/// </summary>
		public virtual void LoadBlueprint()
		{
			TextAsset table = Resources.Load(GetBlueprintKey()) as TextAsset;
			if (table == null)
			{
				throw new System.IO.FileNotFoundException("Unable to load: " + GetBlueprintKey());
			}
			ParseBlueprints(table.bytes);
		}

		/// <summary>
		/// Replaces the rows with those of the table. A repeated id or idString is reported and
		/// the later row wins the lookup.
		/// </summary>
		public virtual void ParseBlueprints(byte[] json)
		{
			JArray rows = JArray.Parse(Encoding.UTF8.GetString(json).TrimStart('\uFEFF'));
			List<BlueprintBase> list = new List<BlueprintBase>();
			byId.Clear();
			byIdString.Clear();
			foreach (JObject row in rows)
			{
				BlueprintBase blueprint = ParseBlueprint(row);
				list.Add(blueprint);
				if (byId.ContainsKey(blueprint.id))
				{
					ReportError(GetBlueprintKey() + ": repeated id " + blueprint.id);
				}
				byId[blueprint.id] = blueprint;
				if (blueprint.idString != null)
				{
					byIdString[blueprint.idString] = blueprint;
				}
			}
			blueprints = list.ToArray();
		}

		public BlueprintBase[] GetBlueprints()
		{
			return blueprints;
		}

		public BlueprintBase GetBlueprint(int id)
		{
			BlueprintBase blueprint;
			byId.TryGetValue(id, out blueprint);
			return blueprint;
		}

		public bool ContainsId(int id)
		{
			return byId.ContainsKey(id);
		}

		public BlueprintBase GetBlueprint(string idString)
		{
			BlueprintBase blueprint = null;
			if (idString != null)
			{
				byIdString.TryGetValue(idString, out blueprint);
			}
			return blueprint;
		}

		private void ReportError(string message)
		{
			if (errorLogger != null)
			{
				errorLogger(message);
			}
			else
			{
				Logger.LogError(message, LoggerCategory.OM);
			}
		}
	}
}
