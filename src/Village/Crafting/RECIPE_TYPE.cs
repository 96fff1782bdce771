namespace Village.Crafting
{
	/// <summary>
	/// What a recipe crafts, and so which workshop crafts it.
	/// </summary>
	public enum RECIPE_TYPE
	{
		NULL,
		WEAPON,
		ARMOR,
		JEWLERY
	}
}
