namespace Blueprint.Factory
{
	/// <summary>
	/// A row of a blueprint table as the factories hand it to their create hook.
	/// </summary>
	public interface IBlueprint
	{
	}
}
