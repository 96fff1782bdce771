using UnityEngine;

using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Util;

namespace Village.UI
{
    /// <summary>
    /// One cubelet material of the crafting screen: how many of it the chosen recipe tier needs
    /// out of how many the backpack holds. An amount of 0 (a material the recipe does not use)
    /// shows nothing.
    /// </summary>
    public class Ingredient : MonoBehaviour
    {
        public CUBELET_IDs cubeletId;

        public UILabel amountLabel;

        public void SetData(Cubelet cubelet)
        {
            int owned = ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(InventoryManager.GetCubeletItemId(cubelet.id, cubelet.tier));
            amountLabel.text = cubelet.amount == 0 ? string.Empty : TextUtil.FormatCapped(owned, cubelet.amount);
        }
    }
}
