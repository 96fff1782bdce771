using System;
using System.Collections.Generic;
using Common.Item;

namespace Server.DServer
{
    public static class ItemFactory
    {
        public static CraftedItemData CreateCraftedItem(int blueprintID)
        {
            CraftedItemData craftedItemData       = new CraftedItemData();
            craftedItemData.GUID                  = Guid.NewGuid().ToString();
            craftedItemData.creatorUsername       = "placeholderUsername";
            craftedItemData.baseItemEffects       = new List<ItemEffect>();
            craftedItemData.randomItemEffects     = new List<ItemEffect>();
            craftedItemData.legendaryItemEffects  = new List<ItemEffect>();
            craftedItemData.blueprintID           = blueprintID;
            craftedItemData.itemTier              = 0;
            craftedItemData.itemVariation         = 0;
            return craftedItemData;
        }
    }
}
