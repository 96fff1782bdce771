using System;
using System.Collections.Generic;
using Blueprint.Factory;

namespace Village.Crafting
{
	/// <summary>
	/// The tiers of one recipe, lowest first; its id is the recipe's id.
	/// </summary>
	[Serializable]
	public class RecipeCost : BlueprintBase
	{
		public List<RecipeLevel> levels = new List<RecipeLevel>();

		public List<RecipeLevel> getLevels()
		{
			return levels;
		}

		/// <summary>
		/// The index of the highest level whose tier is not above the given tier; 0 below the
		/// first level's tier.
		/// </summary>
		public int indexByTier(float tier)
		{
			int index = 0;
			for (int i = 1; i < levels.Count; i++)
			{
				if (levels[i].tier <= tier)
				{
					index = i;
				}
			}
			return index;
		}
	}
}
