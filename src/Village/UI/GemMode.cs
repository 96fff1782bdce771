using Common.Item;

namespace Village.UI
{
    /// <summary>
    /// The alchemist's gem mode: as the orb mode, with a gem chosen instead of an orb; the gem
    /// goes into the item's first empty socket, for no gold.
    /// </summary>
    public class GemMode : OrbMode
    {
        protected override bool CanUpgrade()
        {
            return item != null && material != null && material.itemType == ITEM_TYPE.GEM && GemUtil.GetFilledGemCount(item) >= 0;
        }

        protected override int GetGoldCost()
        {
            return 0;
        }
    }
}
