/*
 * Plain struct of three integer fields, Size, Padding and Quality, all 0 by default.
 */
namespace Common.ObjectManager
{
	public struct IconRenderSettings
	{
		public int Size;

		public int Padding;

		public int Quality;
	}
}
