using UnityEngine;

using Village.Crafting;

namespace Village.UI
{
    /// <summary>
    /// One tier of a recipe in the crafting screen's tier list: its label shows the tier.
    /// </summary>
    public class RecipeLevelRef : MonoBehaviour
    {
        public UILabel tierLabel;

        private RecipeLevel level;

        public void SetLevel(RecipeLevel level)
        {
            this.level = level;
            tierLabel.text = Common.Util.TextUtil.FormatInteger(Mathf.RoundToInt(level.tier));
        }

        public RecipeLevel GetLevel()
        {
            return level;
        }

        public float GetTier()
        {
            return level.tier;
        }
    }
}
