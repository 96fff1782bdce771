using System;
using UnityEngine;

namespace WorldMap
{
	/// <summary>
	/// The world map's look at one difficulty: its fog, ambient and sun colours.
	/// </summary>
	[Serializable]
	public class WorldMapColors
	{
		public Color fogColor;
		public float fogDensity;
		public Color ambientColor;
		public Color directionalColor;
	}
}
