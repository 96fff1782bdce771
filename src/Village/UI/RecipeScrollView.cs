/*
 * Binds a recipe list to the rows of a WrapperScrollView: Set stores the list, clears the
 * selection and sizes the view, ConfigureGameObject fills a row object for a data index, and a
 * selection event maps the chosen row back to an index. Each row object gets one RecipeFSM on
 * first use, and a row's state is derived from selectedIndex, so the selection follows the recipe
 * rather than the row object.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.EventManagement;
using Common.UI.Elements;
using Common.Util;

using Village.Crafting;

namespace Village.UI
{
    /// <summary>
    /// The crafting screen's list of recipes: each row is a RecipeReference (a RECIPE element)
    /// whose state machine shows the recipe's name while the row is selected.
    /// </summary>
    public class RecipeScrollView : WrapperScrollView
    {
        private List<Recipe> recipes = new List<Recipe>();

        private Dictionary<GameObject, RecipeFSM> machines = new Dictionary<GameObject, RecipeFSM>();

        public void Set(List<Recipe> recipes)
        {
            this.recipes = recipes;
            // Reset because an index into the old list means nothing in the new one.
            selectedIndex = -1;
            SetupSize(recipes.Count);
        }

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
            RecipeReference reference = e.SelectedGameObject.GetComponent<RecipeReference>();
            // This is -1 when the row has no RecipeReference or its recipe is not in the list;
            // IndexOf returns the first equal recipe.
            selectedIndex = reference == null ? -1 : recipes.IndexOf(reference.GetRecipe());
            foreach (KeyValuePair<GameObject, RecipeFSM> row in machines)
            {
                // Every known machine is updated, so only the chosen row object ends up Selected.
                row.Value.ChangeState(row.Key == e.SelectedGameObject ? RecipeState.Selected : RecipeState.Unselected);
            }
        }

        /// <summary>
        /// Rows past the end of the list are hidden.
        /// </summary>
        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            RecipeReference reference = go.GetComponent<RecipeReference>();
            Recipe recipe = index < recipes.Count ? recipes[index] : null;
            // Indices at or past Count hide the row and clear its recipe; its machine keeps
            // whatever state it had.
            go.SetActive(recipe != null);
            reference.SetRecipe(recipe);
            if (recipe == null)
            {
                return;
            }
            reference.recipeName.text = LocaUtil.GetText(recipe.GetBlueprint().idString);
            GetMachine(go, reference).ChangeState(index == selectedIndex ? RecipeState.Selected : RecipeState.Unselected);
        }

        private RecipeFSM GetMachine(GameObject go, RecipeReference reference)
        {
            RecipeFSM machine;
            if (!machines.TryGetValue(go, out machine))
            {
                machine = new RecipeFSM(reference);
                machine.AddState(new Selected());
                machine.AddState(new Unselected());
                machines[go] = machine;
            }
            return machine;
        }
    }
}
