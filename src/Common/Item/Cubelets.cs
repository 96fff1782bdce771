namespace Common.Item
{
	/// <summary>
	/// The cubelet tier rules: ten cubelets of a tier make one of the next tier.
	/// </summary>
	public static class Cubelets
	{
		public const int DECIMAL_SHIFTING_FACTOR = 10;

		public const int TIER_SHIFTING_FACTOR = 10;

		/// <summary>One past the highest tier (tiers run 1 to 6): the size of an array by tier.</summary>
		public const int maxTierId = 7;
	}
}
