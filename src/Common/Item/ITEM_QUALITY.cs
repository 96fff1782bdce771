namespace Common.Item
{
    /// <summary>
    /// Enum representing the items quality.
    /// </summary>
    public enum ITEM_QUALITY
    {
        /// <summary>
        /// Values rise with rarity from COMMON 0 to LEGENDARY 4, so a plain numeric comparison
        /// ranks quality.
        /// </summary>
        COMMON,
        UNCOMMON,
        RARE,
        EPIC,
        LEGENDARY
    }
}
