using System;

namespace Common.Util
{
	public static class EnumUtil
	{
		/// <summary>
		/// One of the enum's values, each as likely.
		/// </summary>
		public static T RandomEnum<T>() where T : struct
		{
			Array values = Enum.GetValues(typeof(T));
			return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
		}

		/// <summary>
		/// The enum's member of this number.
		/// </summary>
		public static T EnumFor<T>(this int value) where T : struct
		{
			return (T)Enum.ToObject(typeof(T), value);
		}
	}
}
