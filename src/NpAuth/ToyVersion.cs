/*
 * One mutable static string shared across the process; it reads null until some code assigns it.
 */
namespace NpAuth
{
	public static class ToyVersion
	{
		public static string Value;
	}
}
