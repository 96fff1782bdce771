using System.Collections.Generic;

namespace Common.Material
{
	/// <summary>
	/// What a creation costs, by kind of material.
	/// </summary>
	public class MaterialCost
	{
		public List<Item> items = new List<Item>();

		public List<Currency> currencies = new List<Currency>();

		public List<Cubelet> cubelets = new List<Cubelet>();
	}
}
