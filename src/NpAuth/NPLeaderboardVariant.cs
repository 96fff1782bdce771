/*
 * Five mutable static ints with no initialisers, so each reads 0 until some code assigns it.
 */
namespace NpAuth
{
	public static class NPLeaderboardVariant
	{
		public static int PrimaryVariant;

		public static int SecondaryVariant;

		public static int TertiaryVariant;

		public static int QuaternaryVariant;

		public static int QuinaryVariant;
	}
}
