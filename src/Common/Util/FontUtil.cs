using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Font helpers.
	/// </summary>
	public static class FontUtil
	{
		/// <summary>The characters put into a dynamic font's texture up front.</summary>
		private const string CacheCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789 .,:;!?%+-/()'\"";

		/// <summary>
		/// Renders the common characters of a dynamic font once, so the first texts drawn with it
		/// do not stall while their glyphs are added.
		/// </summary>
		public static void CreateDFontCache(Font font)
		{
			font.RequestCharactersInTexture(CacheCharacters);
		}
	}
}
