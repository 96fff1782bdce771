namespace Game.Loot
{
	/// <summary>
	/// A loot distribution of the player settings, by name.
	/// </summary>
	public class DistributionData
	{
	}
}
