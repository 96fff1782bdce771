using System;
using System.Collections.Generic;
using Common.Material;

namespace Village.Crafting
{
	/// <summary>
	/// One tier of a recipe: what crafting at it costs, the workshop level it needs and the
	/// experience it gives the workshop.
	/// </summary>
	[Serializable]
	public class RecipeLevel
	{
		public float tier;
		public int cost;
		public int unlock_level;
		public int xp;
		public int variation_id;
		public List<Cubelet> cubelets = new List<Cubelet>();
	}
}
