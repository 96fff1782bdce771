/*
 * Crafting screen stages numbered 0 to 3, with RecipeSelection as the default.
 */
using UnityEngine;

namespace Village.UI
{
	public enum CraftingState
	{
		RecipeSelection,
		GearSelection,
		InProgress,
		Result
	}
}
