namespace Common.Type
{
	/// <summary>
	/// A thing of the game known by a numeric id and a name (idString).
	/// </summary>
	public abstract class TypeBase : IType
	{
		public int id;

		public string idString;

		protected TypeBase()
		{
		}

		protected TypeBase(int id, string idString)
		{
			this.id = id;
			this.idString = idString;
		}

		public int GetTypeId()
		{
			return id;
		}

		public string GetTypeName()
		{
			return idString;
		}
	}
}
