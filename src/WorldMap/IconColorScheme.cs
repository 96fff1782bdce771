/*
 * Four named colors for an icon, held by value in a struct.
 */
using UnityEngine;

namespace WorldMap
{
	public struct IconColorScheme
	{
		public Color Primary;

		public Color Secondary;

		public Color Accent;

		public Color Background;
	}
}
