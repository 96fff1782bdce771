namespace Common.Store
{
    /// <summary>
    /// A product of the store's catalog as the game server sends it: the platform's product id
    /// (sku), the game item it grants, its price and its name's localization key.
    /// </summary>
    public class StoreItemData
    {
        public string sku;
        public int itemId;
        public double price;
        public string currency;
        public string formattedPrice;
        public string nameKey;
        public bool starterPack;
        public bool discoveryStarterPack;
    }
}
