using UnityEngine;
using Common.Util;

public static class TextExtension
{
	public static string GetText(this MonoBehaviour mono, int number)
	{
		return TextUtil.FormatInteger(number);
	}

	/// <summary>
	/// The number is read as seconds. The mono argument is unused.
	/// </summary>
	public static string GetFormattedText(this MonoBehaviour mono, int number)
	{
		return TextUtil.FormatSeconds(number);
	}
};
