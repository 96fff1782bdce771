using UnityEngine;
using Village.Crafting;

namespace Village.UI
{
	/// <summary>
	/// One recipe entry of the crafting list: the recipe it stands for and its name label, which
	/// the entry's state machine (RecipeFSM) shows while the entry is selected.
	/// </summary>
	public class RecipeReference : MonoBehaviour
	{
		public UILabel recipeName;

		private Recipe recipe;

		public void SetRecipe(Recipe recipe)
		{
			this.recipe = recipe;
		}

		public Recipe GetRecipe()
		{
			return recipe;
		}
	}
}
