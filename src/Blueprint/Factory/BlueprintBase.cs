using System;

namespace Blueprint.Factory
{
	/// <summary>
	/// A row of a blueprint table: its numeric id and its name (idString). Subclasses add the
	/// row's own fields, which Json.NET fills by name.
	/// </summary>
	[Serializable]
	public class BlueprintBase : IBlueprint
	{
		public int id;

		public string idString;
	}
}
