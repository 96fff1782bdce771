namespace Game.UI
{
	/// <summary>
	/// Shows the reward of an arena wave.
	/// </summary>
	public class ArenaWaveRewardDisplay
	{
	}
}
