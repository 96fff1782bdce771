using UnityEngine;

using Common.Item;
using Common.UI.Elements;

using Village.Crafting;

namespace Village.UI
{
    /// <summary>
    /// The forge of the crafting screen: it shows the recipe's item while it is forged, then plays
    /// the end animation of the crafted item's quality (Forge_End_&lt;quality&gt;).
    /// </summary>
    public class ForgeController : MonoBehaviour
    {
        public ModelDisplay forgedItem;
        public Animation forgeAnimation;

        public void Setup(Recipe recipe)
        {
            CraftedItemData data = new CraftedItemData();
            data.blueprintID = recipe.GetBlueprint().id;
            data.itemVariation = recipe.GetLevel().variation_id;
            forgedItem.SetItem(new EquipableItem(data));
            forgeAnimation.Play("Forge_Start");
        }

        public void EndAnimation(ITEM_QUALITY quality)
        {
            forgeAnimation.Play("Forge_End_" + quality);
        }
    }
}
