using System.Collections.Generic;
using UnityEngine;

using Common.EventManagement;
using Common.UI.Elements;

using Village.Crafting;

namespace Village.UI
{
    /// <summary>
    /// The tiers of the chosen recipe, lowest first; one of them is selected (the first, until the
    /// player picks another).
    /// </summary>
    public class RecipeLevelScrollView : WrapperScrollView
    {
        private List<RecipeLevel> levels = new List<RecipeLevel>();

        public void Set(Recipe recipe)
        {
            levels = recipe.GetCostData().getLevels();
            selectedIndex = 0;
            SetupSize(levels.Count);
        }

        public RecipeLevel GetSelection()
        {
            return levels[selectedIndex];
        }

        protected override void ProcessSelectedUIElement(SelectedUIEvent e)
        {
            RecipeLevelRef levelRef = e.SelectedGameObject.GetComponent<RecipeLevelRef>();
            if (levelRef != null)
            {
                selectedIndex = levels.IndexOf(levelRef.GetLevel());
            }
        }

        /// <summary>
        /// Rows past the last tier are hidden.
        /// </summary>
        protected override void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements)
        {
            go.SetActive(index < levels.Count);
            if (index < levels.Count)
            {
                go.GetComponent<RecipeLevelRef>().SetLevel(levels[index]);
            }
        }
    }
}
