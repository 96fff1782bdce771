namespace Common.Store
{
    /// <summary>
    /// A product the player can buy with money: the catalog's values, whose prices the platform
    /// store replaces with its own (StoreManager.UpdateItem).
    /// </summary>
    public class StoreItem
    {
        public readonly string sku;
        public readonly int itemId;
        public readonly string NameKey;
        public readonly bool starterPack;
        public readonly bool discoveryStarterPack;
        public double priceDouble;
        public string priceCurrency;
        public string priceFormatted;
        public string priceSymbol;

        public StoreItem(StoreItemData data)
        {
            sku = data.sku;
            itemId = data.itemId;
            NameKey = data.nameKey;
            starterPack = data.starterPack;
            discoveryStarterPack = data.discoveryStarterPack;
            priceDouble = data.price;
            priceCurrency = data.currency;
            priceFormatted = data.formattedPrice;
        }
    }
}
