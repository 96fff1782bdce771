using System.Collections.Generic;

namespace Common.Util
{
	/// <summary>
	/// Chance rolls and random picks on the engine's Random.
	/// </summary>
	public static class RandomUtil
	{
		/// <summary>
		/// True with the given chance, 0 (never) to 1 (always).
		/// </summary>
		public static bool Chance(float chance)
		{
			return UnityEngine.Random.value < chance;
		}

		/// <summary>
		/// One element of the list, each as likely; the type's default for an empty list.
		/// </summary>
		public static T GetRandom<T>(IList<T> list)
		{
			if (list == null || list.Count == 0)
			{
				return default(T);
			}
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
