namespace Blueprint.Factory
{
	/// <summary>
	/// A blueprint table that also makes the game's objects from its rows (CreateItem).
	/// </summary>
	public abstract class BlueprintFactory : BlueprintLoader
	{
		public BlueprintFactory()
		{
		}

		public BlueprintFactory(ErrorLogger errorLogger) : base(errorLogger)
		{
		}

		protected abstract object CreateItem(IBlueprint blueprint);

		/// <summary>
		/// A new object made from the row with this id; null for an unknown id.
		/// </summary>
		public virtual object GetInstance(int id)
		{
			BlueprintBase blueprint = GetBlueprint(id);
			return blueprint != null ? CreateItem(blueprint) : null;
		}

		/// <summary>
		/// A new object made from the row with this idString; null for an unknown idString.
		/// </summary>
		public object GetInstance(string idString)
		{
			BlueprintBase blueprint = GetBlueprint(idString);
			return blueprint != null ? CreateItem(blueprint) : null;
		}
	}
}
