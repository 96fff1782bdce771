using UnityEngine;
using Common.Util;

public static class TextExtension
{
	public static string GetText(this MonoBehaviour mono, int number)
	{
		return TextUtil.FormatInteger(number);
	}

	/// <summary>
	/// Appends value, with the separator between it and a text that is not empty.
	/// </summary>
	public static string ToStringExt(this string text, string value, string separator)
	{
		return string.IsNullOrEmpty(text) ? value : text + separator + value;
	}

	/// <summary>
	/// The number is read as seconds. The mono argument is unused.
	/// </summary>
	public static string GetFormattedText(this MonoBehaviour mono, int number)
	{
		return TextUtil.FormatSeconds(number);
	}
};
